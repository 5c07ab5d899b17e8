/*
 * Runs a bridge request by launching the tool's script as a child process. It sets process-wide
 * environment variables that the child inherits and writes the request as UTF-8 to standard input.
 * Standard output becomes the reply, while standard error lines go to the log handler. A failed
 * start, an exit code above 12 or empty output is each turned into a locally built error-response
 * XML document, so callers get XML text instead of an exception in these cases.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using ModelBridgeDriver;

namespace ModelBridgeInterfaceDotNet
{
	internal class ModelBridgeImpl : ModelBridgeInterface
	{
		private static string NS_COMMON = "http://draranix.com/integration/common/5";
		private static string NS_BRIVOVEX = "http://draranix.com/BRIVOVEX/Integration/5";

		private String brivovexHome;
		private String oemLicenseToken;
		private static String SELNOTEC_OEM_CALLER_ID = "SELNOTEC_OEM_CALLER_ID";

		public ModelBridgeImpl(String brivovexHome, String oemLicenseToken)
		{
			this.brivovexHome = brivovexHome;
			this.oemLicenseToken = oemLicenseToken;
		}

		/// <summary>
		/// BRIVOVEX.bat under bin on Windows, BRIVOVEX.sh everywhere else; brivovexHome must hold that bin
		/// folder.
		/// </summary>
		private String GetScriptPath()
		{
			string scriptName = "BRIVOVEX.sh";
			if (isWindowsPlatform())
			{
				scriptName = "BRIVOVEX.bat";
			}
			return System.IO.Path.Combine(brivovexHome, "bin", scriptName);
		}

		/// <summary>
		/// Builds the fixed argument string and appends quoted -ts and -s options only for
		/// non-empty values; for example, a shutdown file C:\run\stop with no options gives -r
		/// STDIN -y STDOUT -s "C:\run\stop".
		/// </summary>
		private static String GetScriptArguments(BrivovexDriverOptions driverOptions, String shutdownFile)
		{
			String scriptArguments = "-r STDIN -y STDOUT";

			if (driverOptions != null
				&& driverOptions.TroubleshootingDirectory != null
				&& driverOptions.TroubleshootingDirectory.Length > 0)
			{
				scriptArguments = scriptArguments + " -ts \"" + StripQuotes(driverOptions.TroubleshootingDirectory) + "\"";
			}

			if (shutdownFile != null && shutdownFile.Length > 0)
			{
				scriptArguments = scriptArguments + " -s \"" + StripQuotes(shutdownFile) + "\"";
			}

			return scriptArguments;

		}

		/// <summary>
		/// Quotes are removed, not escaped, so a value cannot close the surrounding quoted argument
		/// early; for example, my "dir" becomes my dir.
		/// </summary>
		private static String StripQuotes(String value)
		{
			return value.Replace("\"", "");
		}

		private static bool isWindowsPlatform()
		{
			return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
		}

		public override String Request(String request, ILogHandler logHandler, BrivovexDriverOptions driverOptions, string shutdownFile)
        {
			StringBuilder replyBuilder = new StringBuilder();

			String reply = "";

			// These variables must be set before Start, because the child inherits this process's
			// environment when it starts; they are process-wide and shared by every caller in this
			// process.
			setMIRCallerId(oemLicenseToken);

			// With a handler present, log lines are expected on standard error, so the tool is
			// told to keep them out of the reply; without one, they stay in the reply.
			if (logHandler != null)
			{
				Environment.SetEnvironmentVariable("BRIVOVEX_LOG_IN_RESPONSE", "false");
			}
			else
			{
				Environment.SetEnvironmentVariable("BRIVOVEX_LOG_IN_RESPONSE", null);
			}

			String scriptPath = GetScriptPath();
			String scriptArguments = GetScriptArguments(driverOptions, shutdownFile);

			Process p = null;

			try
			{
				p = new Process();
				p.StartInfo.FileName = scriptPath;
				p.StartInfo.Arguments = scriptArguments;
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardInput = true;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.RedirectStandardError = true;
				p.StartInfo.StandardOutputEncoding = Encoding.UTF8;
				p.StartInfo.StandardErrorEncoding = Encoding.UTF8;
				p.StartInfo.CreateNoWindow = true;

				// To avoid deadlocks, use an asynchronous read operation when redirecting both output streams:
				//   https://msdn.microsoft.com/en-us/library/system.diagnostics.process.standardoutput(v=vs.110).aspx
				p.OutputDataReceived += new DataReceivedEventHandler((sender, e) =>
				{
					string data = e.Data;
					// Blank lines are dropped, and each kept line gets a line terminator, so the
					// reply is made only of the output's non-empty lines.
					if (!String.IsNullOrEmpty(data))
					{
						replyBuilder.AppendLine(data);
					}
				});

				p.ErrorDataReceived += new DataReceivedEventHandler((sender, e) =>
				{
					string line = e.Data;
					// Without a handler, standard error is still drained but discarded; the second
					// argument is true only when the line starts with <.
					if (!String.IsNullOrEmpty(line) && logHandler != null)
					{
						logHandler.PrintLogMessage(line, line.StartsWith("<"));
					}
				});

				p.Start();

				p.BeginOutputReadLine();
				p.BeginErrorReadLine();
			}
			catch (Exception e)
			{
				// The reply is returned at once, so no request is written and no exit code is
				// checked.
				LogMessageType processFailureMessage = BrivovexDriverLiterals.CREATE_PROCESS_FAILED.Generate(e, new object[] { e.Message });
				LogMessageType startJVMMessage = BrivovexDriverLiterals.UNABLE_TO_START_JVM.Generate();
				reply = createBrivovexErrorResponse("ERROR_EXE", processFailureMessage, startJVMMessage);
				return reply;
			}

			// Writes raw UTF-8 bytes to the base stream, then closes input so the tool sees end of
			// stream and can finish.
			byte[] requestBytes = Encoding.UTF8.GetBytes(request);
			try
			{
				p.StandardInput.BaseStream.Write(requestBytes, 0, requestBytes.Length);

				p.StandardInput.Flush();
				p.StandardInput.Close();
			}
			catch (System.IO.IOException)
			{
				// The tool stopped reading before the whole request was written; its exit code
				// and output below still decide the reply.
			}

			// The parameterless WaitForExit also waits for the asynchronous readers to reach end
			// of stream, so replyBuilder is complete before it is read.
			p.WaitForExit();

			int exitCode = p.ExitCode;
			// Above 12, the collected output is discarded and replaced by an error response that
			// names the exit code; for example, 13 gives ERROR_EXE, while 0 through 12 and
			// negative codes keep the output.
			if (exitCode > 12)
			{
				LogMessageType noResponseMessage = BrivovexDriverLiterals.BRIVOVEX_FAILED.Generate(new object[] { exitCode.ToString() });
				LogMessageType jvmMessage = BrivovexDriverLiterals.UNABLE_TO_START_JVM.Generate();
				reply = createBrivovexErrorResponse("ERROR_EXE", noResponseMessage, jvmMessage);
			}
			else
            {
				reply = replyBuilder.ToString();
			}

			p.Close();

			// Null produces an empty value, which removes the variable from this process's
			// environment after the run.
			setMIRCallerId(null);

			if (reply == null || reply.Length == 0)
			{
				LogMessageType emptyResponseMessage = BrivovexDriverLiterals.EMPTY_RESPONSE.Generate();
				reply = createBrivovexErrorResponse("ERROR_EXE", emptyResponseMessage);
			}

			return reply;
		}

		/// <summary>
		/// Builds a BrivovexErrorResponse document with one common:Message per message, in order; a
		/// null array gives an empty Log element.
		/// </summary>
		private String createBrivovexErrorResponse(String errorCode, params LogMessageType[] messages)
		{
			XmlDocument doc = new XmlDocument();

			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			XmlElement root = doc.DocumentElement;
			doc.InsertBefore(xmldecl, root);

			XmlElement E = doc.CreateElement(string.Empty, "BrivovexErrorResponse", NS_BRIVOVEX);
			doc.AppendChild(E);

			// The prefixes are declared as plain attributes so the serialized root carries both
			// namespace bindings; Message children use the common prefix.
			E.SetAttribute("xmlns:common", NS_COMMON);
			E.SetAttribute("xmlns:brivovex_exe", NS_BRIVOVEX);

			E.SetAttribute("errorCode", errorCode);

			XmlElement logElement = doc.CreateElement(string.Empty, "Log", NS_BRIVOVEX);

			E.AppendChild(logElement);

			if (messages != null)
			{
				for (int i = 0; i < messages.Length; i++)
				{

					LogMessageType m = messages[i];
					XmlElement messageElement = createMessageElement(doc, m);
					logElement.AppendChild(messageElement);

				}
			}

			return doc.OuterXml;

		}

		/// <summary>
		/// The message text becomes element content, type is the enum name, and a null stack trace
		/// is written as an empty attribute.
		/// </summary>
		private XmlElement createMessageElement(XmlDocument doc, LogMessageType message)
		{
			XmlElement messageElement = doc.CreateElement("common", "Message", NS_COMMON);

			messageElement.SetAttribute("type", message.Type.ToString());
			messageElement.SetAttribute("code", message.Code);

			XmlText messageText = doc.CreateTextNode(message.Message);
			messageElement.AppendChild(messageText);

			messageElement.SetAttribute("stackTrace", message.StackTrace != null ? message.StackTrace : "");

			return messageElement;
		}

		/// <summary>
		/// Encodes the token and stores it in the caller-id variable; null gives an empty value,
		/// which removes the variable.
		/// </summary>
		private void setMIRCallerId(String id)
		{
			String encryptedData = "";
			if (id != null)
			{
				String oemToken = id;
				encryptedData = OemTokenEncryption.encryptOemToken(oemToken);
			}
			Environment.SetEnvironmentVariable(SELNOTEC_OEM_CALLER_ID, encryptedData);
		}
	}
}
