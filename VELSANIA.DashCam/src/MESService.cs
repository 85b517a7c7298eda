/*
 * Sends CheckRoutePassed, SetTestDetail and SetPcbaData calls to one MES URL as JSON POSTs and
 * turns each outcome into a CheckMESResult. The three methods share one pipeline. They check SN
 * and resource code, wrap the arguments in a MESRequest and post it. Then they test the HTTP
 * status, the parse, the envelope code and the data's error message, returning at the first
 * failure. Only an empty SN or resource code escapes as an exception; network, timeout and parse
 * failures come back as Success false with the exception attached.
 */
using Newtonsoft.Json;
using Serilog;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// MES系统服务实现
/// </summary>
public class MESService
{
    /// <summary>
    /// Created once per service and reused by all three calls, so the timeout and default headers
    /// set in the constructor apply to every request.
    /// </summary>
    private readonly HttpClient _httpClient;
    /// <summary>
    /// MES服务器地址，程序启动时由 appsettings.json 的 "MesHost" 设置
    /// </summary>
    public static string MesHost = "http://mes.example:8099";
    /// <summary>
    /// The instance initializer reads the static MesHost when the service is constructed, so
    /// changing MesHost later affects only services created afterwards.
    /// </summary>
    private readonly string _baseUrl = MesHost + "/EIS/MES/helper/dllMain";

    public MESService()
    { 
        _httpClient = new HttpClient();
        // A call slower than 30 seconds is cancelled by HttpClient, and the resulting exception is
        // caught in each method and reported as a failed result.
        _httpClient.Timeout = TimeSpan.FromSeconds(30);
        _httpClient.DefaultRequestHeaders.Add("User-Agent", "MES-Client/1.0");
        _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
    }

    /// <summary>
    /// 检查产品SN是否符合生产线工艺流程要求
    /// </summary>
    /// <param name="sn">产品序列号</param>
    /// <param name="resCode">资源代码</param>
    /// <returns>检查结果实体</returns>
    public async Task<CheckMESResult> CheckRoutePassedAsync(string sn, string resCode)
    {
        // These checks run before the try block, so a null or empty SN or resource code throws
        // ArgumentException to the caller instead of becoming a failed result.
        if (string.IsNullOrEmpty(sn))
            throw new ArgumentException("SN不能为空", nameof(sn));
        if (string.IsNullOrEmpty(resCode))
            throw new ArgumentException("资源代码不能为空", nameof(resCode));

        try
        {
            var request = new MESRequest<CheckRoutePassedDetail>
            {
                Type = "CheckRoutePassed",
                Detail = new CheckRoutePassedDetail
                {
                    SN = sn,
                    ResCode = resCode
                }
            };

            // Formatting.None gives single-line JSON, used both as the posted body and as the
            // logged text.
            var json = JsonConvert.SerializeObject(request, Formatting.None);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            Log.Error("向MES发送请求: " + json);

            var response = await _httpClient.PostAsync(_baseUrl, content);
            // The body is read before the status check so that even an HTTP error result carries
            // the server's text in RawResponse.
            var responseJson = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                Log.Error($"HTTP错误: {response.StatusCode} - {response.ReasonPhrase}");
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = $"HTTP错误: {response.StatusCode} - {response.ReasonPhrase}",
                    RawResponse = responseJson
                };
            }

            // Malformed JSON throws here and ends in the catch block; a body that parses to
            // nothing, such as the literal null, is handled just below.
            var mesResponse = JsonConvert.DeserializeObject<MESResponse<CheckRoutePassedData>>(responseJson);

            // Without this check the property reads below would throw on a null envelope.
            if (mesResponse == null)
            {
                Log.Error("响应数据解析失败");
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = "响应数据解析失败",
                    RawResponse = responseJson
                };
            }

            // Any code other than exactly "0" fails, whatever Data holds; the server's Message
            // becomes the error text.
            if (!mesResponse.IsSuccess)
            {
                Log.Error("API错误: " + mesResponse.Message);
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = "API错误: " + mesResponse.Message,
                    RawResponse = responseJson
                };
            }

            // The envelope code can be "0" while the business data still reports an error in
            // oErrMessage, which is returned without prefix. A null Data with code "0" counts as
            // success.
            if (mesResponse.Data != null && !String.IsNullOrEmpty(mesResponse.Data.ErrorMessage)) 
            {
                // 返回业务数据里的错误信息
                Log.Error(mesResponse.Data.ErrorMessage);
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = mesResponse.Data.ErrorMessage,
                    RawResponse = responseJson
                };
            }

            // The raw body travels with success too, so callers can read fields that
            // CheckRoutePassedData does not map.
            return new CheckMESResult 
            { 
                Success = true,
                ErrorMessage = null,
                RawResponse = responseJson
            };
        }
        catch (Exception ex)
        {
            // 发送或接受异常
            Log.Error("请求异常: " + ex.Message);
            // RawResponse stays null on this path even if a body had already been read; Exception
            // holds the cause.
            return new CheckMESResult 
            { 
                Success = false, 
                ErrorMessage = "请求异常: " + ex.Message,
                Exception = ex
            };
        }
    }






    //-----------------------------------------------------------------------------------------------//
    /// <summary>
    /// 写入产品在线自动测试的记录
    /// </summary>
    /// <param name="sn">产品序列号</param>
    /// <param name="resCode">资源代码</param>
    /// <param name="iClassName">按照工站自定义名称，字符串，例如：启动测试</param>
    /// <param name="iTestResult">测试结果，字符串，OK/NG</param>
    /// <param name="iTestDetail">测试详情，字符串</param>
    /// <returns>检查结果实体</returns>
    public async Task<CheckMESResult> SetTestDetailAsync(string sn, string resCode, string iClassName, string iTestResult, string iTestDetail)
    {
        // Only SN and resource code are validated. Class name, result and detail may be null, and
        // are then sent as JSON null.
        if (string.IsNullOrEmpty(sn))
            throw new ArgumentException("SN不能为空", nameof(sn));
        if (string.IsNullOrEmpty(resCode))
            throw new ArgumentException("资源代码不能为空", nameof(resCode));

        try
        {
            // Type selects the MES operation on the shared URL; the detail goes out as iSN,
            // iResCode, iClassName, iTestResult and iTestDetail.
            var request = new MESRequest<SetTestDetailParamDetail>
            {
                Type = "SetTestDetail",
                Detail = new SetTestDetailParamDetail
                {
                    SN = sn,
                    ResCode = resCode,
                    ClassName = iClassName,
                    TestResult = iTestResult,
                    TestDetail = iTestDetail
                }
            };

            var json = JsonConvert.SerializeObject(request, Formatting.None);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            Log.Error("向MES发送请求: " + json);

            var response = await _httpClient.PostAsync(_baseUrl, content);
            var responseJson = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                Log.Error($"HTTP错误: {response.StatusCode} - {response.ReasonPhrase}");
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = $"HTTP错误: {response.StatusCode} - {response.ReasonPhrase}",
                    RawResponse = responseJson
                };
            }

            // The response is read with the CheckRoutePassed data shape, so only oErrMessage from
            // the data object takes part in the success decision, the same rule as in
            // CheckRoutePassedAsync.
            var mesResponse = JsonConvert.DeserializeObject<MESResponse<CheckRoutePassedData>>(responseJson);

            if (mesResponse == null)
            {
                Log.Error("响应数据解析失败");
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = "响应数据解析失败",
                    RawResponse = responseJson
                };
            }

            if (!mesResponse.IsSuccess)
            {
                Log.Error("API错误: " + mesResponse.Message);
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = "API错误: " + mesResponse.Message,
                    RawResponse = responseJson
                };
            }

            if (mesResponse.Data != null && !String.IsNullOrEmpty(mesResponse.Data.ErrorMessage)) 
            {
                Log.Error(mesResponse.Data.ErrorMessage);
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = mesResponse.Data.ErrorMessage,
                    RawResponse = responseJson
                };
            }

            return new CheckMESResult 
            { 
                Success = true,
                ErrorMessage = null,
                RawResponse = responseJson
            };
        }
        catch (Exception ex)
        {
            // 发送或接受异常
            Log.Error("请求异常: " + ex.Message);
            // As in the route check, a failure to send, receive or parse yields Success false with
            // Exception set and no RawResponse.
            return new CheckMESResult 
            { 
                Success = false, 
                ErrorMessage = "请求异常: " + ex.Message,
                Exception = ex
            };
        }
    }

    /// <summary>
    /// 写入产品在线自动测试的结果
    /// </summary>
    /// <param name="sn">产品序列号</param>
    /// <param name="resCode">资源代码</param>
    /// <param name="iOperater">操作人，通常是工号、姓名或者不现实直接填默认值：FinalTest</param>
    /// <param name="iResult">最终测试结果，字符串，OK/NG</param>
    /// <param name="iErrCode">测试总的说明</param>
    /// <returns>检查结果实体</returns>
    public async Task<CheckMESResult> SetPcbaDataAsync(string sn, string resCode, string iOperater, string iResult, string iErrCode)
    {
        // Only SN and resource code are required; operator, result and error code are passed
        // through as given, nulls included.
        if (string.IsNullOrEmpty(sn))
            throw new ArgumentException("SN不能为空", nameof(sn));
        if (string.IsNullOrEmpty(resCode))
            throw new ArgumentException("资源代码不能为空", nameof(resCode));

        try
        {
            // Type "SetPcbaData" on the same URL; the detail goes out as iSN, iResCode, iOperater,
            // iResult and iErrCode.
            var request = new MESRequest<SetPcbaDataParam>
            {
                Type = "SetPcbaData",
                Detail = new SetPcbaDataParam
                {
                    SN = sn,
                    ResCode = resCode,
                    Operater = iOperater,
                    Result = iResult,
                    ErrCode = iErrCode,
                }
            };

            var json = JsonConvert.SerializeObject(request, Formatting.None);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            Log.Error("向MES发送请求: " + json);

            var response = await _httpClient.PostAsync(_baseUrl, content);
            var responseJson = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                Log.Error($"HTTP错误: {response.StatusCode} - {response.ReasonPhrase}");
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = $"HTTP错误: {response.StatusCode} - {response.ReasonPhrase}",
                    RawResponse = responseJson
                };
            }

            // Reuses CheckRoutePassedData, so a rejection of this call is seen only through the
            // envelope code or oErrMessage.
            var mesResponse = JsonConvert.DeserializeObject<MESResponse<CheckRoutePassedData>>(responseJson);
            if (mesResponse == null)
            {
                Log.Error("响应数据解析失败");
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = "响应数据解析失败",
                    RawResponse = responseJson
                };
            }

            if (!mesResponse.IsSuccess)
            {
                Log.Error("API错误: " + mesResponse.Message);
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = "API错误: " + mesResponse.Message,
                    RawResponse = responseJson
                };
            }

            if (mesResponse.Data != null && !String.IsNullOrEmpty(mesResponse.Data.ErrorMessage)) 
            {
                Log.Error(mesResponse.Data.ErrorMessage);
                return new CheckMESResult 
                { 
                    Success = false, 
                    ErrorMessage = mesResponse.Data.ErrorMessage,
                    RawResponse = responseJson
                };
            }

            return new CheckMESResult 
            { 
                Success = true,
                ErrorMessage = null,
                RawResponse = responseJson
            };
        }
        catch (Exception ex)
        {
            Log.Error("请求异常: " + ex.Message);
            // Same exception outcome as the other calls: Success false, Exception set, RawResponse
            // null.
            return new CheckMESResult 
            { 
                Success = false, 
                ErrorMessage = "请求异常: " + ex.Message,
                Exception = ex
            };
        }
    }
}

/// <summary>
/// MES检查结果实体
/// </summary>
public class CheckMESResult
{
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool Success { get; set; }

    /// <summary>
    /// 错误信息
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// 原始响应数据
    /// </summary>
    public string RawResponse { get; set; }

    /// <summary>
    /// 异常信息（可选）
    /// </summary>
    public Exception Exception { get; set; }
}
