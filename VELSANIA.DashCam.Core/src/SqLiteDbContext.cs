/*
 * EF Core context over the local SQLite database that holds test results, device results,
 * settings, user info and pending test results. OnModelCreating pins each set to a table of the
 * same name.
 */
using Microsoft.EntityFrameworkCore;
using VELSANIA.DashCam.Core.Entities;

namespace VELSANIA.DashCam.Core
{
    /// <summary>
    /// 本地SQLite数据库；表名与服务中的SQL语句一致，首次使用时建表
    /// </summary>
    public class SqLiteDbContext : DbContext
    {
        public SqLiteDbContext(DbContextOptions<SqLiteDbContext> options) : base(options)
        {
            // EnsureCreated builds the schema only when the database does not exist yet. On an
            // existing file it changes nothing, so later entity changes do not alter tables
            // already there. It runs each time a context is constructed.
            Database.EnsureCreated();
        }

        public DbSet<LocalTestResult> LocalTestResult { get; set; }
        public DbSet<LocalDeviceResult> LocalDeviceResult { get; set; }
        public DbSet<Setting> Setting { get; set; }
        public DbSet<UserInfo> UserInfo { get; set; }
        public DbSet<PendingTestResult> PendingTestResult { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<LocalTestResult>().ToTable("LocalTestResult");
            modelBuilder.Entity<LocalDeviceResult>().ToTable("LocalDeviceResult");
            modelBuilder.Entity<Setting>().ToTable("Setting");
            modelBuilder.Entity<UserInfo>().ToTable("UserInfo");
            modelBuilder.Entity<PendingTestResult>().ToTable("PendingTestResult");
        }
    }
}
