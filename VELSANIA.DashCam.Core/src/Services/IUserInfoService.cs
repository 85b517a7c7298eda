/*
 * Declares async add, edit, delete and read of one UserInfo; delete and read take no key.
 */
using VELSANIA.DashCam.Core.Entities;

namespace VELSANIA.DashCam.Core.Services
{
    public interface IUserInfoService
    {
        Task<bool> AddUserInfo(UserInfo info);
        Task<bool> EditUserInfo(UserInfo info);
        Task<bool> DeleteUserInfo();
        Task<UserInfo?> GetUserInfo();
    }
}
