/*
 * Request bodies for the MES endpoint: an envelope carrying an operation name and a detail object,
 * plus the three detail shapes. The JsonProperty names fix the wire keys, so a route check is sent
 * as {"type":"CheckRoutePassed","detail":{"iSN":...,"iResCode":...}}.
 */
using Newtonsoft.Json;
using System;

public class MESRequest<T>
{
    [JsonProperty("type")]
    public string Type { get; set; }

    /// <summary>
    /// Serialized as a nested object under "detail", with the fields of whichever detail class T
    /// is.
    /// </summary>
    [JsonProperty("detail")]
    public T Detail { get; set; }
}

// CheckRoutePassed 请求参数
public class CheckRoutePassedDetail
{
    [JsonProperty("iSN")]
    public string SN { get; set; }

    [JsonProperty("iResCode")]
    public string ResCode { get; set; }
}

// SetTestDetail 请求参数
public class SetTestDetailParamDetail
{
    [JsonProperty("iSN")]
    public string SN { get; set; }

    [JsonProperty("iResCode")]
    public string ResCode { get; set; }

    [JsonProperty("iClassName")]
    public string ClassName { get; set; }

    [JsonProperty("iTestResult")]
    public string TestResult { get; set; }

    [JsonProperty("iTestDetail")]
    public string TestDetail { get; set; }
}


// SetPcbaData 请求参数
public class SetPcbaDataParam
{
    [JsonProperty("iSN")]
    public string SN { get; set; }

    [JsonProperty("iResCode")]
    public string ResCode { get; set; }

    [JsonProperty("iOperater")]
    public string Operater { get; set; }

    [JsonProperty("iResult")]
    public string Result { get; set; }

    [JsonProperty("iErrCode")]
    public string ErrCode { get; set; }
}
