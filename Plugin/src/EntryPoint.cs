/*
 * Starts the plugin when the host creates this class and tears it down in reverse when the host
 * disposes it. The constructor configures Serilog, initializes the Ixtano plugin context and the
 * view session, then lets Ixtano.Main.Run fill the subscription stack. Dispose stops Main,
 * releases the subscriptions, shuts down the view session and flushes the logger. Each shutdown
 * step is guarded separately, so a failure in one does not skip the steps after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Serilog.Events;

namespace Plugin
{
    /// <summary>
    /// Точка входа.
    /// </summary>
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Очередь подписок
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Точка входа.
        /// </summary>
        public EntryPoint()
        {
            // The stack is created before the try block, so Dispose can always drain it even if
            // startup failed partway.
            subscriptions = new Stack<IDisposable>();
            try
            {
                // The logger must be configured first so that later startup steps and the start
                // message below can use it.
                InitializeComponents();
                ViewSession.Initialize();
                // Main.Run pushes the disposables it creates onto this stack, and Dispose releases
                // them.
                Ixtano.Main.Run(subscriptions);
                // Warning is the configured minimum event level, so this message is sent to Sentry
                // as an event and also written to the iiko sink.
                Log.Warning(
                    "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName,
                    Consts.ReleaseVersion,
                    Consts.ReleaseType);
            }
            catch (Exception e)
            {
                // The host log is used here because Serilog may not be configured if
                // InitializeLogger itself threw, and the exception is not rethrown.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            Ixtano.PluginContext.Initialize();
        }

        /// <summary>
        /// Настраивает логгер с отправкой в sentry
        /// </summary>
        private static void InitializeLogger()
        {
            // Severity filters work as follows: Information and Verbose-to-Debug differ, so a
            // Debug message reaches Sentry as neither breadcrumb nor event, an Information message
            // becomes only a breadcrumb, and a Warning or Error becomes an event.
            Log.Logger = new LoggerConfiguration()
                         .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                         .Enrich.WithProperty("SourceName", Consts.SourceName)
                         .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                         .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                         .WriteTo.Sentry(item =>
                         {
                             // Официальный DSN сервера сентри
                             item.Dsn = "https://public-key@sentry.example/0";
                             item.SendDefaultPii = true;
                             item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                             item.MaxBreadcrumbs = 300;
                             item.Environment = Consts.ReleaseType;
                             item.Release = Consts.ReleaseVersion;
                             // Сообщения с таким уровнем и выше отправляются, как breadcrumb
                             item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                             // Сообщения с таким уровнем и выше отправляются, как event
                             item.MinimumEventLevel = LogEventLevel.Warning;
                             item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                             item.DefaultTags.Add("SourceName", Consts.SourceName);
                             item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                             item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                             AddIikoTags(item);
                         })
                         .WriteTo.IikoSink()
                         .CreateLogger();
        }

        /// <summary>
        /// Terminal and restaurant values are read once, while the logger is built, and every
        /// Sentry event then carries them as tags.
        /// </summary>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Main is stopped before its subscriptions are disposed. A lost COM connection to
                // the front application is ignored, and other errors are only logged.
                Ixtano.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
                // Потеряна связь с Десктопом
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Pop releases subscriptions last-in first-out, and each one has its own try so one
            // failure does not leave the rest undisposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    // Потеряна связь с Десктопом
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                // The view session is shut down only after every subscription is released, which
                // reverses the startup order.
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Pending Serilog events are flushed before unload. The final message goes to the host
            // log because Serilog has just been closed.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
