using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ModelBridgeDriver;
using ModelBridgeInterfaceDotNet;
using Xunit;

// The driver sets process-wide environment variables, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModelBridgeDriver.Tests
{
	/// <summary>
	/// Each job of the library through BrivovexSession (or ModelBridgeInterface) and the stand-in
	/// for the tool in stubs/brivovex.
	/// </summary>
	public class SessionTests : IDisposable
	{
		private String folder = Directory.CreateTempSubdirectory().FullName;

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		private static String StandIn()
		{
			String dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "stubs", "brivovex")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			return Path.Combine(dir, "stubs", "brivovex");
		}

		/// <summary>
		/// A brivovexHome whose script reads the request, then runs these lines.
		/// </summary>
		private String Script(String lines)
		{
			String home = Path.Combine(folder, Guid.NewGuid().ToString());
			String script = Path.Combine(home, "bin", "BRIVOVEX.sh");
			Directory.CreateDirectory(Path.GetDirectoryName(script));
			File.WriteAllText(script, "#!/bin/sh\ncat > /dev/null\n" + lines + "\n");
			File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			return home;
		}

		/// <summary>
		/// Options from name, value pairs.
		/// </summary>
		private static BrivovexOptions Options(params String[] nameValues)
		{
			BrivovexOptions options = new BrivovexOptions();
			for (int i = 0; i < nameValues.Length; i += 2)
			{
				options.Add(new BrivovexOption { Name = nameValues[i], Value = nameValues[i + 1] });
			}
			return options;
		}

		private static BridgeRunRequest Bridge(String bridgeId, params String[] nameValues)
		{
			return new BridgeRunRequest { BridgeId = bridgeId, UserOptions = Options(nameValues) };
		}

		private String Model()
		{
			String input = Path.Combine(folder, "in.xml");
			File.WriteAllText(input, "<model><entity name=\"Customer\"/></model>");
			return input;
		}

		[Fact]
		public void ListsTheBridgesOfOneDirection()
		{
			BrivovexSession session = new BrivovexSession(StandIn(), null);

			BridgeType import = Assert.Single(session.GetBridgeList(DirectionType.IMPORT, true).Bridges);
			Assert.Equal("XmlFileImport", import.BridgeIdentifier);
			Assert.Equal(DirectionType.IMPORT, import.Direction);
			Assert.Equal("XML File (import)", import.DisplayName.BridgeDisplayName);
			Assert.Equal("XML", import.Specification.Methodology);

			BridgeType export = Assert.Single(session.GetBridgeList(DirectionType.EXPORT, false).Bridges);
			Assert.Equal(DirectionType.EXPORT, export.Direction);
			Assert.Null(export.Specification);
		}

		[Fact]
		public void ReadsTheInformationOfABridge()
		{
			GetBridgeInformationResponse info = new BrivovexSession(StandIn(), null).GetBridgeInformation("XmlFileExport", DirectionType.EXPORT);

			Assert.Equal("XML File (export)", info.BridgeDisplayName);
			Assert.Equal("Writes a model to an XML file.", info.Description);
			Assert.Equal("XML File", info.Specification.ProductName);
			GetBridgeInformationResponseBridgeParameter file = info.Parameters[0];
			Assert.Equal(("File", ParameterType.FILE, true, OpenModeType.WRITE), (file.Identifier, file.Type, file.Mandatory, file.OpenMode));
			Assert.Equal(new[] { "xml" }, file.FileExtensions);
			GetBridgeInformationResponseBridgeParameter encoding = info.Parameters[1];
			Assert.Equal((ParameterType.ENUMERATED, false, OpenModeType.DEFAULT), (encoding.Type, encoding.Mandatory, encoding.OpenMode));
			Assert.Equal("UTF-8", encoding.DefaultValue.value);
			Assert.Equal(new[] { "UTF-8", "ISO-8859-1" }, encoding.PossibleValues.Select(v => v.Value));
		}

		[Fact]
		public void TestsABridgeWithItsValues()
		{
			BufferedLogHandler log = new BufferedLogHandler();
			BrivovexSession session = new BrivovexSession(StandIn(), null) { LogHandler = log };
			TestRequest request = new TestRequest { BridgeId = "XmlFileImport", Direction = DirectionType.IMPORT, LogLevel = LogLevelType.INFO, UserOptions = Options("File", Model(), "Encoding", "UTF-8") };

			Assert.Equal(BrivovexStatus.SUCCESS, session.Test(request));
			Assert.Equal("TEST_PASSED", Assert.Single(log.Messages).Code);
		}

		[Fact]
		public void ATestWithAnEmptyMandatoryValueFails()
		{
			BufferedLogHandler log = new BufferedLogHandler();
			BrivovexSession session = new BrivovexSession(StandIn(), null) { LogHandler = log };
			TestRequest request = new TestRequest { BridgeId = "XmlFileImport", Direction = DirectionType.IMPORT, LogLevel = LogLevelType.INFO, UserOptions = Options("File", "", "Encoding", "UTF-8") };

			Assert.Equal(BrivovexStatus.ERROR, session.Test(request));
			Assert.Equal(BrivovexStatus.ERROR, session.Status);
			Assert.Contains("mandatory parameter File", Assert.Single(log.Messages).Message);
		}

		[Fact]
		public void BrowsesAParameterIntoAFile()
		{
			String models = Directory.CreateDirectory(Path.Combine(folder, "models")).FullName;
			File.WriteAllText(Path.Combine(models, "b.xml"), "<b/>");
			File.WriteAllText(Path.Combine(models, "a.xml"), "<a/>");
			String listing = Path.Combine(folder, "browse.txt");

			BrivovexStatus status = new BrivovexSession(StandIn(), null).Browse("XmlFileImport", Options("File", models), DirectionType.IMPORT, "File", listing, LogLevelType.INFO);

			Assert.Equal(BrivovexStatus.SUCCESS, status);
			Assert.Equal(new[] { "a.xml", "b.xml" }, File.ReadAllLines(listing));
		}

		[Fact]
		public void RunsAConversion()
		{
			String input = Path.Combine(folder, "in.xml");
			String output = Path.Combine(folder, "out.xml");
			File.WriteAllText(input, "<model name=\"café\"/>", Encoding.Latin1);

			BrivovexStatus status = new BrivovexSession(StandIn(), null).Run(Bridge("XmlFileImport", "File", input, "Encoding", "ISO-8859-1"), Bridge("XmlFileExport", "File", output, "Encoding", "UTF-8"), ValidationLevelType.BASIC, LogLevelType.INFO);

			Assert.Equal(BrivovexStatus.SUCCESS, status);
			Assert.Equal(Encoding.UTF8.GetBytes("<model name=\"café\"/>"), File.ReadAllBytes(output));
		}

		[Fact]
		public async Task StopEndsARunUnderWay()
		{
			String output = Path.Combine(folder, "out.xml");
			BrivovexSession session = new BrivovexSession(StandIn(), null);

			Task<BrivovexStatus> run = Task.Run(() => session.Run(Bridge("XmlFileImport", "File", Model()), Bridge("XmlFileExport", "File", output), ValidationLevelType.NONE, LogLevelType.INFO));
			Assert.True(SpinWait.SpinUntil(() => session.Status == BrivovexStatus.RUNNING, 10000));
			session.Stop();

			Assert.Equal(BrivovexStatus.ERROR, await run);
			Assert.False(File.Exists(output));
		}

		[Fact]
		public void TheLogHandlerReceivesTheStreamedLinesAndTheReplyLog()
		{
			BufferedLogHandler log = new BufferedLogHandler();
			BrivovexSession session = new BrivovexSession(StandIn(), null) { LogHandler = log };
			session.Run(Bridge("XmlFileImport", "File", Model()), Bridge("XmlFileExport", "File", Path.Combine(folder, "out.xml")), ValidationLevelType.BASIC, LogLevelType.STATUS);
			Assert.Equal(new[] { "IMPORTED", "EXPORTED" }, log.Messages.Select(m => m.Code));

			log.Clear();
			BrivovexSession broken = new BrivovexSession(folder, null) { LogHandler = log };
			Assert.Equal(BrivovexStatus.ERROR, broken.Test(new TestRequest { BridgeId = "XmlFileImport" }));
			Assert.Equal(new[] { "CREATE_PROCESS_FAILED", "UNABLE_TO_START_JVM" }, log.Messages.Select(m => m.Code));
			Assert.NotEmpty(log.Messages[0].StackTrace);

			log.Clear();
			BrivovexSession plain = new BrivovexSession(Script("echo 'java: not found' >&2; exit 13"), null) { LogHandler = log };
			Assert.Equal(BrivovexStatus.ERROR, plain.Test(new TestRequest { BridgeId = "XmlFileImport" }));
			Assert.Equal((LogLevelType.INFO, "java: not found"), (log.Messages[0].Type, log.Messages[0].Message));
		}

		[Fact]
		public void AnUnknownBridgeThrowsWithTheErrorLog()
		{
			BrivovexSession session = new BrivovexSession(StandIn(), null);

			BrivovexException e = Assert.Throws<BrivovexException>(() => session.GetBridgeInformation("NoSuchBridge", DirectionType.IMPORT));

			Assert.Equal(BrivovexStatus.ERROR, session.Status);
			LogMessageType m = Assert.Single(e.Log.Messages);
			Assert.Equal(LogLevelType.ERROR, m.Type);
			Assert.Contains("NoSuchBridge", m.Message);
		}

		[Fact]
		public void TheDriverAnswersForAToolThatFails()
		{
			BrivovexException missing = Assert.Throws<BrivovexException>(() => new BrivovexSession(folder, null).GetBridgeList(DirectionType.IMPORT, false));
			Assert.Equal(new[] { "CREATE_PROCESS_FAILED", "UNABLE_TO_START_JVM" }, missing.Log.Messages.Select(m => m.Code));

			BrivovexException failed = Assert.Throws<BrivovexException>(() => new BrivovexSession(Script("echo '<GetBridgeListResponse direction=\"IMPORT\"/>'; exit 13"), null).GetBridgeList(DirectionType.IMPORT, false));
			Assert.Equal("BRIVOVEX_FAILED", failed.Log.Messages[0].Code);
			Assert.Contains("13", failed.Log.Messages[0].Message);

			BrivovexException empty = Assert.Throws<BrivovexException>(() => new BrivovexSession(Script("echo; exit 12"), null).GetBridgeList(DirectionType.IMPORT, false));
			Assert.Equal("EMPTY_RESPONSE", Assert.Single(empty.Log.Messages).Code);
		}

		[Fact]
		public void TheRawCallPassesItsOptionsAndTheEncryptedCallerId()
		{
			String home = Script("echo \"<Reply id=\\\"$SELNOTEC_OEM_CALLER_ID\\\">$*</Reply>\"");
			String ts = Path.Combine(folder, "ts");

			String reply = ModelBridgeInterface.Create(home, "AB").Request("<GetBridgeListRequest/>", null, new BrivovexDriverOptions { TroubleshootingDirectory = ts }, "/tmp/x.pid");

			// "        AB" against the mask "(c) 2006, ...": seven space pairs leave "(c) 200", then
			// ' '^'A'^'6' = 57, 'A'^'B'^',' = 2F, and the last 'B'^' ' = 62.
			Assert.Equal("<Reply id=\"28632920323030572F62\">-r STDIN -y STDOUT -ts " + ts + " -s /tmp/x.pid</Reply>", reply.Trim());
			Assert.True(String.IsNullOrEmpty(Environment.GetEnvironmentVariable("SELNOTEC_OEM_CALLER_ID")));

			// A tool that answers without reading the whole request still gives its reply.
			File.WriteAllText(Path.Combine(home, "bin", "BRIVOVEX.sh"), "#!/bin/sh\necho '<Reply/>'\n");
			Assert.Equal("<Reply/>", ModelBridgeInterface.Create(home, "AB").Request(new String(' ', 1 << 20), null, null, null).Trim());
			Assert.True(String.IsNullOrEmpty(Environment.GetEnvironmentVariable("SELNOTEC_OEM_CALLER_ID")));
		}
	}
}
