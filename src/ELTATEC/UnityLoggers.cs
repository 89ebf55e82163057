/*
 * Sends the client library's log messages to the Unity console and to a per-session file under
 * Unity's persistent data folder. InitOptUnity builds an OptUnity around the given client, and its
 * constructor registers one console logger and one file logger with that client; the finalizer
 * unregisters them.
 */
using System;
using System.IO;
using UnityEngine;
using ELTATECClient = ELTATEC.KLPClient; // the library's client class goes by this name here
namespace ELTATEC
{
	public class UnityConsoleLogger : Logger
	{
		public UnityConsoleLogger()
		{
			LogLevel = LogLevel.INFO;
		}
		
		/// <summary>
		/// The level argument is ignored, so every message goes to Debug.Log at Unity's ordinary
		/// log severity.
		/// </summary>
		public override void PrintLog(LogLevel level, string log)
		{
			UnityEngine.Debug.Log(log);
		}
	}

	public class UnityFileLogger : Logger
	{
		private string path;
		private string fileName;
		private StreamWriter writer;
		private object writerLock = new object();

		public UnityFileLogger()
		{
			path = Application.persistentDataPath + "/ELTATECClient";

			// MakeDirs returns false only for a null path; a folder that cannot be created makes
			// Directory.CreateDirectory throw instead.
			if(false == MakeDirs(path )) throw new DirectoryNotFoundException("Unity's Path getting fail:" + path);

			// The hour has no leading zero, so 9:05:03 on 2024-03-07 gives
			// "ELTATECClient_240307_90503.log".
			fileName = "ELTATECClient_" + DateTime.Now.ToString("yyMMdd_Hmmss") + ".log";
		}

		private bool MakeDirs(string path)
		{
			if(null == path) return false;
			Directory.CreateDirectory(path);
			return true;
		}
		
		public override void PrintLog(LogLevel level, string log)
		{
			// The file is opened on the first message, in append mode, and AutoFlush pushes each
			// line to disk at once.
			lock (writerLock) GetWriter().WriteLine(log);
		}
		/// <summary>
		/// The outer null test skips locking once the writer exists. The inner one stops two
		/// threads that both saw null from each opening the file. Locks are reentrant, so re-taking
		/// writerLock from PrintLog does not block.
		/// </summary>
		private StreamWriter GetWriter()
		{
			if (null == writer)
			{
				lock (writerLock)
				{
					if (null == writer)
					{
						writer = new StreamWriter(path +"/" + fileName, true);
						writer.AutoFlush = true;
					}
				}
			}
			
			return writer;
		}
	}

	public class OptUnity : IOptUnity
	{
		private static volatile OptUnity sInstance;
		private static object OptLock = new object (); 

		private ELTATECClient client;

		private UnityConsoleLogger consoleLogger;
		private UnityFileLogger fileLogger;


		private OptUnity(IKLPClient eltatecClient)
		{
			ELTATECClient c = eltatecClient as ELTATECClient;
			if (null == eltatecClient) throw new ArgumentException ("not valid ELTATECClient", "eltatecClient");

			client = c;
			InitLibrary();
		}

		~OptUnity()
		{
			DeInitLibrary();
		}

		public static IOptUnity InitOptUnity(IKLPClient eltatecClient)
		{
			lock (OptLock)
			{
				// create an instance
				sInstance =  new OptUnity(eltatecClient);
			}

			return sInstance;
		}

		public bool InitLibrary()
		{
			if(!InitLogger()) return false;

			return true;
		}
		
		private bool DeInitLibrary()
		{
			if(!DeInitLogger()) return false;
			
			return true;
		}
		
		private bool InitLogger()
		{
			// register logger
			try{
				// Any exception becomes false, and a console logger registered before the failure
				// stays registered.
				if(null == client) return false;
				
				consoleLogger = new UnityConsoleLogger();
				if(!client.RegisterLogger(consoleLogger))
				{
					return false;
				}
				
				fileLogger = new UnityFileLogger();
				if(!client.RegisterLogger(fileLogger))
				{
					return false;
				}
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		private bool DeInitLogger()
		{
			if(null == client) return false;
			
			// && stops at the first false, so fileLogger is unregistered only if removing
			// consoleLogger succeeded.
			return ( client.UnRegisterLogger(consoleLogger) && client.UnRegisterLogger(fileLogger));
		}
	}
}
