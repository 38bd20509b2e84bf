// Stands in for the BitFactory.Logging library, which cannot be had here: only the members that
// LoggerUtil and its callers use, written from those callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace BitFactory.Logging {
	
	/// <summary>Writes each message it is given.</summary>
	public abstract class Logger {
		public abstract void LogInfo(object message);
	}
	
	/// <summary>Hands each message on to every logger added.</summary>
	public class CompositeLogger : Logger {
		
		private Dictionary<string, Logger> _loggers = new Dictionary<string, Logger>();
		
		public void AddLogger(string name, Logger logger) {
			_loggers[name] = logger;
		}
		
		public override void LogInfo(object message) {
			foreach (Logger logger in _loggers.Values) {
				logger.LogInfo(message);
			}
		}
	}
	
	/// <summary>Writes each message as a line to a text writer.</summary>
	public class TextWriterLogger : Logger {
		
		private TextWriter _writer;
		
		public TextWriterLogger(TextWriter writer) {
			_writer = writer;
		}
		
		public static TextWriterLogger NewConsoleLogger() {
			return new TextWriterLogger(Console.Out);
		}
		
		public override void LogInfo(object message) {
			_writer.WriteLine(message);
		}
	}
	
	/// <summary>Appends each message as a line to a file.</summary>
	public class FileLogger : Logger {
		
		private string _filePath;
		
		public FileLogger(string filePath) {
			_filePath = filePath;
		}
		
		public override void LogInfo(object message) {
			File.AppendAllText(_filePath, message + Environment.NewLine);
		}
	}
}
