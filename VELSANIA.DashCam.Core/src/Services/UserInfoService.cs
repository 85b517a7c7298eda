/*
 * Reads and writes UserInfo rows through the injected SqLiteDbContext, saving each change at once
 * and reporting true when at least one row changed.
 */
using Microsoft.EntityFrameworkCore;
using VELSANIA.DashCam.Core.Entities;
using System.Data;

namespace VELSANIA.DashCam.Core.Services
{
    public class UserInfoService : IUserInfoService
    {
        private readonly SqLiteDbContext _dbContext;
        public UserInfoService(SqLiteDbContext dbContext)
        {
            _dbContext = dbContext;
        }
        public async Task<bool> AddUserInfo(UserInfo info)
        {
            _dbContext.Set<UserInfo>().Attach(info);
            _dbContext.Entry(info).State = EntityState.Added;
            return await _dbContext.SaveChangesAsync() > 0;
        }
        public async Task<bool> EditUserInfo(UserInfo info)
        {
            // Update already marks every property modified, so the whole row is written, unchanged
            // values included.
            _dbContext.Set<UserInfo>().Update(info);
            _dbContext.Entry(info).State = EntityState.Modified;
            return await _dbContext.SaveChangesAsync() > 0;
        }

        public async Task<bool> DeleteUserInfo()
        {
            try
            {
                var db = _dbContext.Set<UserInfo>();

                // Loads all rows and deletes them; an empty table saves nothing and returns false,
                // as does any exception.
                db.RemoveRange(db.Where(a => true));

                return await _dbContext.SaveChangesAsync() > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<UserInfo> GetUserInfo()
        {
            // No ordering is applied, so with several rows the database decides which one comes
            // back; returns null when the table is empty.
            return await _dbContext.Set<UserInfo>().FirstOrDefaultAsync();
        }
    }
}
