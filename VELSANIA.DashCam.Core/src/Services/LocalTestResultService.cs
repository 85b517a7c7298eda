/*
 * Stores and queries local test results and per-device results in SQLite through one injected EF
 * Core context. Inserts attach the entity, mark it Added and then save. Deletes and the
 * device-result update run raw SQL directly against the database, outside the change tracker.
 * Queries take a predicate built by the caller, which EF translates to SQL. The device-result list
 * query recomputes Tested from the manual and auto flags on the loaded entities before returning
 * them.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Services;

namespace VELSANIA.DashCam.Core.Services
{
    public class LocalTestResultService : ILocalTestResultService
    {
        /// <summary>
        /// Every method uses this one context. EF Core contexts are not thread-safe, so one
        /// instance must not serve concurrent calls.
        /// </summary>
        private readonly SqLiteDbContext _dbContext;
        private static readonly object lockerDB = new object();
        public LocalTestResultService(SqLiteDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Attaching the entity and then setting it to Added makes SaveChanges insert it. Any other
        /// pending changes on the shared context are saved in the same call. Returns true when at
        /// least one row was written.
        /// </summary>
        public bool AddLocalTestResult(LocalTestResult model)
        {
            _dbContext.Set<LocalTestResult>().Attach(model);
            _dbContext.Entry(model).State = EntityState.Added;
            return _dbContext.SaveChanges() > 0;
        }

        /// <summary>
        /// Same insert as the synchronous version, with the save awaited.
        /// </summary>
        public async Task<bool> AddLocalTestResultAsync(LocalTestResult model)
        {
            _dbContext.Set<LocalTestResult>().Attach(model);
            _dbContext.Entry(model).State = EntityState.Added;
            return await _dbContext.SaveChangesAsync() > 0;
        }

        /// <summary>
        /// The DELETE runs at once and returns true only if a row with that id existed. An entity
        /// with that id that the context already tracks stays tracked.
        /// </summary>
        public async Task<bool> DeleteLocalTestResultAsync(int id)
        {
            var sql = $"DELETE FROM LocalTestResult where Id={id}";
            return _dbContext.Database.ExecuteSqlRaw(sql) > 0;
        }

        public bool DeleteLocalTestResult(int id)
        {
            var sql = $"DELETE FROM LocalTestResult where Id={id}";
            return _dbContext.Database.ExecuteSqlRaw(sql) > 0;
        }

        /// <summary>
        /// There is no ordering, so when several rows match, the database decides which one comes
        /// first. Returns null when nothing matches. A predicate EF cannot translate makes the
        /// query throw.
        /// </summary>
        public async Task<LocalTestResult?> GetLocalTestResult(Expression<Func<LocalTestResult, bool>> whereExpression)
        {
            var result =await _dbContext.Set<LocalTestResult>().Where(whereExpression).FirstOrDefaultAsync();
            return result;
        }


        /// <summary>
        /// Loads every match, and returns an empty list when nothing matches.
        /// </summary>
        public IList<LocalTestResult> GetLocalTestResultList(Expression<Func<LocalTestResult, bool>> whereExpression)
        {
            var resultlist = _dbContext.Set<LocalTestResult>().Where(whereExpression).ToList();
            return resultlist;
        }

        public async Task<IList<LocalTestResult>> GetLocalTestResultListAsync(Expression<Func<LocalTestResult, bool>> whereExpression)
        {
            var resultlist = await _dbContext.Set<LocalTestResult>().Where(whereExpression).ToListAsync();
            return resultlist;
        }

        /// <summary>
        /// Inserts the entity the same way as the test-result methods. Returns true when the save
        /// wrote at least one row.
        /// </summary>
        public bool AddLocalDeviceResult(LocalDeviceResult model)
        {
            _dbContext.Set<LocalDeviceResult>().Attach(model);
            _dbContext.Entry(model).State = EntityState.Added;
            return _dbContext.SaveChanges() > 0;
        }

        public async Task<bool> AddLocalDeviceResultAsync(LocalDeviceResult model)
        {
            _dbContext.Set<LocalDeviceResult>().Attach(model);
            _dbContext.Entry(model).State = EntityState.Added;
            return await _dbContext.SaveChangesAsync() > 0;
        }
        /// <summary>
        /// Writes only the five listed columns, keyed by Id. The {0}..{5} placeholders are sent to
        /// the database as parameters. A null DeviceIp or DeviceBarNo is stored as an empty string.
        /// Returns false when no row has that Id.
        /// </summary>
        public bool UpdateLocalDeviceResult(LocalDeviceResult model)
        {
            var sql = "UPDATE LocalDeviceResult set Tested={0},AutoTested={1},ManualTested={2},DeviceIp={3}  ,DeviceBarNo={4} where Id={5}";
            bool updated = _dbContext.Database.ExecuteSqlRaw(sql, model.Tested, model.AutoTested, model.ManualTested, model.DeviceIp ?? string.Empty, model.DeviceBarNo ?? string.Empty, model.Id) > 0;
            // The row is written: a tracked copy changed in memory is not written again by a later SaveChanges.
            if (_dbContext.Entry(model).State == EntityState.Modified) _dbContext.Entry(model).State = EntityState.Unchanged;
            return updated;
        }
        

        public async Task<bool> DeleteLocalDeviceResultAsync(int id)
        {
            var sql = $"DELETE FROM LocalDeviceResult where Id={id}";
            return _dbContext.Database.ExecuteSqlRaw(sql) > 0;
        }

        public bool DeleteLocalDeviceResult(int id)
        {
            var sql = $"DELETE FROM LocalDeviceResult where Id={id}";
            return _dbContext.Database.ExecuteSqlRaw(sql) > 0;
        }
        
        /// <summary>
        /// 清空DB
        /// </summary>
        public bool TruncateLocalDeviceResult()
        {
            // Test results are deleted first and their count is ignored. The return value reflects
            // only the device-result delete, so an empty device table gives false even if test
            // results were removed.
            var sql = $"DELETE FROM LocalTestResult where Id>0";
            _dbContext.Database.ExecuteSqlRaw(sql);
            sql = $"DELETE FROM LocalDeviceResult where Id>0";
            return _dbContext.Database.ExecuteSqlRaw(sql) > 0;
        }
        public async Task<LocalDeviceResult?> GetLocalDeviceResult(Expression<Func<LocalDeviceResult, bool>> whereExpression)
        {
            var result = await _dbContext.Set<LocalDeviceResult>().Where(whereExpression).FirstOrDefaultAsync();
            return result;
        }


        public IList<LocalDeviceResult> GetLocalDeviceResultList(Expression<Func<LocalDeviceResult, bool>> whereExpression)
        {
            var resultlist = _dbContext.Set<LocalDeviceResult>().Where(whereExpression).ToList();
            return resultlist;
        }

        /// <summary>
        /// Results are ordered by Id ascending. Tested is overwritten in memory before returning:
        /// it is 1 only when ManualTested and AutoTested are both 1. For example, ManualTested 1
        /// with AutoTested 0 gives Tested 0.
        /// </summary>
        public async Task<IList<LocalDeviceResult>> GetLocalDeviceResultListAsync(Expression<Func<LocalDeviceResult, bool>> whereExpression)
        {
            var resultlist = await _dbContext.Set<LocalDeviceResult>().Where(whereExpression).OrderBy(t=>t.Id).ToListAsync();
            for (int index = 0; index < resultlist.Count; index++)
            {
                var model = resultlist[index];
                if (model.ManualTested == 1 && model.AutoTested == 1)
                {
                    model.Tested = 1;
                }
                else
                {
                    model.Tested = 0;
                }
            }
            return resultlist;
        }
    }
    public sealed class PendingTestRecord
    {
        public string? ClientKey { get; set; }
        public string? DetailHash { get; set; }
    }
}
