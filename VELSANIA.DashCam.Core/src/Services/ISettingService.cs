/*
 * Reads Setting entities by predicate, which may return null, and adds or updates one or a list,
 * returning an int.
 */
using System.Linq.Expressions;
using VELSANIA.DashCam.Core.Entities;

namespace VELSANIA.DashCam.Core.Services;

public interface ISettingService
{
    Task<Setting?> GetSetting(Expression<Func<Setting, bool>> where);
    Task<int> AddSetting(Setting setting);
    Task<int> UpdateSetting(Setting setting);
    Task<int> UpdateSetting(List<Setting> list);
}
