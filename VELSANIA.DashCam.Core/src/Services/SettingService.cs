/*
 * Reads and writes Setting rows through the injected SqLiteDbContext with Entity Framework Core.
 * Single adds and updates attach the entity and set its state before saving, while the list
 * overload finds each setting by Name and copies only its Value. Every write ends in one
 * SaveChangesAsync and returns the count that call reports.
 */
using Microsoft.EntityFrameworkCore;
using VELSANIA.DashCam.Core.Entities;
using System.Linq.Expressions;

namespace VELSANIA.DashCam.Core.Services
{
    public class SettingService : ISettingService
    {
        private readonly SqLiteDbContext _dbContext;
        public SettingService(SqLiteDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Returns the first setting matching the predicate, or null when none matches, even though
        /// the return type is not marked nullable.
        /// </summary>
        public async Task<Setting> GetSetting(Expression<Func<Setting, bool>> where)
        {
            return await _dbContext.Set<Setting>().FirstOrDefaultAsync(where);
        }

        public async Task<int> AddSetting(Setting setting)
        {
            if (setting == null) throw new ArgumentNullException("setting");
          
            // Attaching and then setting the state to Added makes SaveChangesAsync insert the row;
            // the result is the number of rows written.
            _dbContext.Set<Setting>().Attach(setting);
            _dbContext.Entry(setting).State = EntityState.Added;
            return await _dbContext.SaveChangesAsync();
        }
       
        public async Task<int> UpdateSetting(Setting setting)
        {
            if (setting == null) throw new ArgumentNullException("setting");
            

            // With the state set to Modified, EF writes every mapped column of the passed entity,
            // so properties left unset overwrite the stored values.
            _dbContext.Set<Setting>().Attach(setting);
            _dbContext.Entry(setting).State = EntityState.Modified;

            return await _dbContext.SaveChangesAsync();
        }

        public async Task<int> UpdateSetting(List<Setting> list)
        {
            if (list.Count < 0) throw new ArgumentNullException("list");
            var dbContext = _dbContext.Set<Setting>();
            foreach (var item in list)
            {
                // Matches settings by Name with one query per item. A name that is not in the
                // table leaves model null, and that item is skipped.
                var model = dbContext.FirstOrDefault(t => t.Name == item.Name);
                if (model == null) continue;
                // Only Value is copied, and the other columns keep their loaded values. All
                // changes go out in the single save after the loop, which returns 0 if no name
                // matched.
                model.Value = item.Value;
                dbContext.Attach(model);
                _dbContext.Entry(model).State = EntityState.Modified;
            }
            return await _dbContext.SaveChangesAsync();
        }
    }
}
