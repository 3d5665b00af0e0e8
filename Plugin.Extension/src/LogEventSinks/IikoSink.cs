/*
 * Forwards Serilog events to the host plugin log. Each event is rendered to text with the optional
 * format provider, then sent to the matching host log method for its level.
 */
using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.Extension.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            // The exception is not part of the rendered text. It is passed along only for Error
            // events.
            var message = logEvent.RenderMessage(_formatProvider);

            // The host log is read from the static plugin context on every event, not kept in a
            // field.
            var iikoLogger = Resto.Front.Api.PluginContext.Log;

            // Error maps to Error and Information maps to Info. Every other level, including
            // Verbose, Debug, Warning and Fatal, goes to Warn.
            if (logEvent.Level == LogEventLevel.Error)
            {
                if (logEvent.Exception != null)
                    iikoLogger.Error(message, logEvent.Exception);
                else
                    iikoLogger.Error(message);
            }
            else if (logEvent.Level == LogEventLevel.Information)
                iikoLogger.Info(message);
            else
                iikoLogger.Warn(message);
        }
    }
}
