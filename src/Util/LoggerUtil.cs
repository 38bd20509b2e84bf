/*
 * Lazily builds one shared CompositeLogger on the first read of Singleton, combining a file logger
 * for log.txt in the user's Personal folder with a console logger; later reads return that same
 * instance.
 */
using System;
using System.IO;
using BitFactory.Logging;

namespace Velociped_GPSTool.Util {
	
	public class LoggerUtil {
		
    	private static CompositeLogger _logger = null;
    	
		/// <summary>Gets the default logger</summary>
    	public static Logger Singleton { 
    		get {
    			if (_logger == null) {
    				_logger = new CompositeLogger();
    				_logger.AddLogger("File", new FileLogger(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "log.txt")));
    				_logger.AddLogger("Console", TextWriterLogger.NewConsoleLogger());
    			}
    			return _logger; 
    		}
    	}
	}
}
