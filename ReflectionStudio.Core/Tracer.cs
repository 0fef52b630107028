/*
 * Writes errors and verbose messages to the System.Diagnostics trace listeners; Error puts the
 * exception's text on the line after the message.
 */
using System;
using System.Diagnostics;

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        public static void Error(string message, Exception exception)
        {
            Trace.TraceError(message + Environment.NewLine + exception);
        }

        public static void Verbose(string message, string detail)
        {
            Trace.WriteLine(message + detail);
        }
    }
}
