/*
 * The start: builds the host, registers the database context, the log service, the worker's
 * settings and the worker itself, then runs until the host is stopped (Ctrl+C).
 */
using Microsoft.EntityFrameworkCore;
using TELMEVO.AuditLog.Core.DataContext;
using TELMEVO.AuditLog.Core.Services;
using TELMEVO.AuditLog.Core.Services.Interfaces;
using TELMEVO.AuditLog.Processor.BackgroundServices;

var builder = Host.CreateApplicationBuilder(args);

// A fixed server version lets the program and the design-time commands start while the database
// is down.
builder.Services.AddDbContext<DatabaseContext>(options => options.UseMySql(
    builder.Configuration.GetConnectionString("DefaultConnection"), DatabaseContext.ServerVersion));
builder.Services.AddScoped<ILogService, LogService>();
builder.Services.Configure<BackgroundServiceSettings>(builder.Configuration.GetSection(nameof(BackgroundServiceSettings)));
builder.Services.AddHostedService<AuditLogBackgroundService>();

builder.Build().Run();
