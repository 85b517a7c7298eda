using System.ComponentModel.Design;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services;

/// <summary>
/// Solutions group the command sets; the commands are read per solution, per order, or per order
/// and process step.
/// </summary>
public interface ISolutionService
{
    /// <summary>
    /// 获取产品分组分页数据
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<IList<SolutionModel>> GetSolutionsAsync(IHttpClientFactory httpClientFactory,
        string token);
    /// <summary>
    /// 获取产品分组详情
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<SolutionModel?> GetSolutionDetailAsync(IHttpClientFactory httpClientFactory,
        string token,int id);
    /// <summary>
    /// 创建产品任务组
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> CreateSolutionAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionPostModel model);
    /// <summary>
    /// 验证执行组名称是否可用
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> ValidSolutionAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionPostModel model);
    /// <summary>
    /// 编辑产品执行组名称
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> EditSolutionAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionEditPostModel model);
    /// <summary>
    /// 删除产品执行组
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> DeleteSolutionAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionDeletePostModel model);
    /// <summary>
    /// 复制产品执行组
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="fromsolutionID"></param>
    /// <param name="newsolutionname"></param>
    /// <returns></returns>
    Task<bool> CopySolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, int fromsolutionID, string newsolutionname);
    /// <summary>
    /// Disabling takes the same model as delete, so one request model serves both.
    /// </summary>
    Task<bool> DisabledSolutionAsync(IHttpClientFactory httpClientFactory, string token, SolutionDeletePostModel model);

    /// <summary>
    /// 根据产品执行组获取指令集
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<PaginatedItemsModel<SolutionCmdModel>> GetSolutionCmdPagedAsync(IHttpClientFactory httpClientFactory, string token,
        SolutionCmdRequestModel model);
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="solutionId"></param>
    /// <returns></returns>
    Task<IList<SolutionCmdModel>> GetSolutionCmdListAsync(IHttpClientFactory httpClientFactory, string token, int solutionId,Boolean isDecrypt);
    /// <summary>
    /// 根据ID获取指令信息
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="id"></param>
    /// <param name="isDecrypt">是否解密</param>
    /// <returns></returns>
    Task<SolutionCmdModel?> GetSolutionCmdDetailAsync(IHttpClientFactory httpClientFactory, string token,
        int id, Boolean isDecrypt);
    /// <summary>
    /// 根据订单号获取指令信息
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="orderNo"></param>
    /// <param name="isDecrypt"></param>
    /// <returns></returns>
    Task<SolutionCmdModel?> GetSolutionCmdByOrderAsync(IHttpClientFactory httpClientFactory, string token,
        string orderNo, Boolean isDecrypt);
    /// <summary>
    /// 根据订单id获取指令信息
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="orderId"></param>
    /// <param name="isDecrypt"></param>
    /// <returns></returns>
    Task<List<SolutionCmdModel>> GetSolutionCmdByOrderIdAsync(IHttpClientFactory httpClientFactory, string token,
     int orderId, Boolean isDecrypt);
    /// <summary>
    /// 根据根据订单id和工序id获取指令信息
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="orderId"></param>
    /// <param name="processId"></param>
    /// <param name="isDecrypt"></param>
    /// <returns></returns>

    Task<List<SolutionCmdModel>> GetSolutionCmdByAndProcessStepAsync(IHttpClientFactory httpClientFactory, string token,
     int orderId, int processId ,bool isDecrypt);

    /// <summary>
    /// 创建指令
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> CreateSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionCmdPostModel model);
    /// <summary>
    /// 验证指令能否创建
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> ValidSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionCmdPostModel model);
    /// <summary>
    /// 编辑指令
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> EditSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionCmdEditPostModel model);
    /// <summary>
    /// 删除指令
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> DeleteSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, 
        SolutionCmdDeletePostModel model);

    /// <summary>
    /// 获取机器型号列表
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<IList<DeviceModel>> GetDeviceModeListAsync(IHttpClientFactory httpClientFactory,string token);
    /// <summary>
    /// 获取单个机器型号
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<DeviceModel?> GetDeviceModeDetailAsync(IHttpClientFactory httpClientFactory,string token,int modeId);
}
