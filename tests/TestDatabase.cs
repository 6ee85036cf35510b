/*
 * A database of its own for one test, on the server and user of the program's appsettings.json,
 * dropped when the test ends; and a way to run the built program as a child process.
 */
using System.Diagnostics;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using MySqlConnector;
using TELMEVO.AuditLog.Core.DataContext;

namespace TELMEVO.AuditLog.Processor.Tests
{
    public sealed class TestDatabase : IDisposable
    {
        public static readonly string SettingsConnectionString = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
            .Build()
            .GetConnectionString("DefaultConnection")!;

        public TestDatabase()
        {
            ConnectionString = new MySqlConnectionStringBuilder(SettingsConnectionString)
            {
                Database = "audit_log_test_" + Guid.NewGuid().ToString("N")
            }.ConnectionString;
            Context = new DatabaseContext(new DbContextOptionsBuilder<DatabaseContext>()
                .UseMySql(ConnectionString, DatabaseContext.ServerVersion).Options);
        }

        public string ConnectionString { get; }

        public DatabaseContext Context { get; }

        // Runs the built program until its output holds the text the given number of times.
        public static async Task<string> RunWorker(string connectionString, int intervalInSeconds, string until, int times)
        {
            var start = new ProcessStartInfo("dotnet", "TELMEVO.AuditLog.Processor.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true
            };
            start.Environment["ConnectionStrings__DefaultConnection"] = connectionString;
            start.Environment["BackgroundServiceSettings__BatchSize"] = "2";
            start.Environment["BackgroundServiceSettings__IntervalInSeconds"] = intervalInSeconds.ToString();

            using var process = Process.Start(start)!;
            using var timeout = new CancellationTokenSource(60000);
            var output = "";
            try
            {
                while (output.Split(until).Length <= times
                    && await process.StandardOutput.ReadLineAsync(timeout.Token) is { } line)
                {
                    output += line + "\n";
                }
            }
            finally
            {
                process.Kill(true);
            }
            return output;
        }

        public void Dispose()
        {
            Context.Database.EnsureDeleted();
            Context.Dispose();
        }
    }
}
