/*
 * Response envelope from the MES endpoint and the data shape read from it. IsSuccess accepts only
 * a code of exactly "0", so a missing or null code counts as failure.
 */
using Newtonsoft.Json;

public class MESResponse<T>
{
    [JsonProperty("code")]
    public string Code { get; set; }

    [JsonProperty("message")]
    public string Message { get; set; }

    [JsonProperty("requestId")]
    public string RequestId { get; set; }

    [JsonProperty("data")]
    public T Data { get; set; }

    [JsonIgnore]
    public bool IsSuccess => Code == "0";
}

// CheckRoutePassed 响应数据
public class CheckRoutePassedData
{
    [JsonProperty("oErrMessage")]
    public string ErrorMessage { get; set; }

    [JsonIgnore]
    public bool IsSuccess => string.IsNullOrEmpty(ErrorMessage);
}
