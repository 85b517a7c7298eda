/*
 * Declares local storage for test results and test device configuration. Adds and deletes come in
 * both Task-returning and synchronous forms. Queries take an expression tree predicate rather than
 * a compiled delegate.
 */
using System.Linq.Expressions;
using VELSANIA.DashCam.Core.Entities;

namespace VELSANIA.DashCam.Core.Services;

public interface ILocalTestResultService
{
    Task<bool> AddLocalTestResultAsync(LocalTestResult model);
    bool AddLocalTestResult(LocalTestResult model);
    Task<bool> DeleteLocalTestResultAsync(int id);
    bool DeleteLocalTestResult(int id);
    /// <summary>
    /// Returns a Task despite having no Async suffix, and yields null when nothing matches.
    /// </summary>
    Task<LocalTestResult?> GetLocalTestResult(Expression<Func<LocalTestResult, bool>> whereExpression);
    IList<LocalTestResult> GetLocalTestResultList(Expression<Func<LocalTestResult, bool>> whereExpression);
    Task<IList<LocalTestResult>> GetLocalTestResultListAsync(Expression<Func<LocalTestResult, bool>> whereExpression);

    #region 测试设备配置
    Task<bool> AddLocalDeviceResultAsync(LocalDeviceResult model);
    bool AddLocalDeviceResult(LocalDeviceResult model);
    /// <summary>
    /// Only device results have an update, and it is synchronous only.
    /// </summary>
    bool UpdateLocalDeviceResult(LocalDeviceResult model);
    Task<bool> DeleteLocalDeviceResultAsync(int id);
    bool DeleteLocalDeviceResult(int id);
    /// <summary>
    /// Synchronous only, with no async counterpart.
    /// </summary>
    public bool TruncateLocalDeviceResult();
    Task<LocalDeviceResult?> GetLocalDeviceResult(Expression<Func<LocalDeviceResult, bool>> whereExpression);
    IList<LocalDeviceResult> GetLocalDeviceResultList(Expression<Func<LocalDeviceResult, bool>> whereExpression);
    Task<IList<LocalDeviceResult>> GetLocalDeviceResultListAsync(Expression<Func<LocalDeviceResult, bool>> whereExpression);
    #endregion
}
