/*
 * Writes log4net messages at error, info, warn and debug levels, with one static method per call
 * shape. Overloads that take a Type log under a logger for that type. The others find the calling
 * class by walking the stack in GetLog. Where the exception is optional, a null one makes the call
 * pass only the message.
 */
using System;
using System.Diagnostics;
using log4net;
using log4net.Core;
using log4net.Config;

namespace Common.Log
{
    public static class ComLogHelper
    {
        /// <summary>
        /// Runs once before any member is used, loading log4net settings from the application's
        /// configuration file so that every logger below is configured.
        /// </summary>
        static ComLogHelper()
        {
            XmlConfigurator.Configure();
        }

        public static void Error(Type type, Object errorMsg, Exception ex = null)
        {
            ILog log = LogManager.GetLogger(type);
            if (ex != null)
            {
                log.Error(errorMsg, ex);
            }
            else
            {
                log.Error(errorMsg);
            }
        }   
        public static void Error(Object errorMsg, Exception ex)
        {
            ILog log = GetLog();
            log.Error(errorMsg, ex);
        }
        public static void Error(Object errorMsg)
        {
            ILog log = GetLog();
            log.Error(errorMsg, null);
        }

        public static void Error(Exception ex)
        {
            ILog log = GetLog();
            log.Error(ex);
        }




        public static void Info(Type type, Object msg, Exception ex = null)
        {
            ILog log = LogManager.GetLogger(type);
            if (ex != null)
            {
                log.Info(msg, ex);
            }
            else
            {
                log.Info(msg);
            }
        }
        public static void Info(Object infoMsg)
        {
            ILog log = GetLog();
            log.Info(infoMsg);
        }


        public static void WARN(Type type, Object msg, Exception ex = null)
        {
            ILog log = LogManager.GetLogger(type);
            if (ex != null)
            {
                log.Warn(msg, ex);
            }
            else
            {
                log.Warn(msg);
            }
        }

        public static void Debug(Type type, Object msg, Exception ex = null)
        {
            ILog log = LogManager.GetLogger(type);
            if (ex != null)
            {
                log.Debug(msg, ex);
            }
            else
            {
                log.Debug(msg);
            }
        }

        public static void Debug(Object msg, Exception ex = null)
        {
            ILog log = GetLog();
            if (ex != null)
            {
                log.Debug(msg, ex);
            }
            else
            {
                log.Debug(msg);
            }
            // Besides logging, this prints msg to the console whether or not debug output is
            // enabled.
            Console.WriteLine(msg);      

        }

        private static ILog GetLog()
        {
            // Frame 0 is GetLog, frame 1 is the public ComLogHelper method, and frame 2 is its
            // caller, so this names the right class only when called straight from a public method
            // here.
            Type DeclaringType;
            StackTrace st = new StackTrace();
            StackFrame sf = st.GetFrame(2);


            DeclaringType = sf.GetMethod().ReflectedType;
            // A method with no reflected type falls back to ComLogHelper's own logger.
            if (DeclaringType == null)
                DeclaringType = typeof(ComLogHelper);
            return LogManager.GetLogger(DeclaringType);
        }

    }

 
}
