/*
 * Extracts the native JPEG decoder DLL that matches the process bitness from embedded resources
 * into the temp folder and returns its path, or null on any failure. The file name carries the
 * assembly version, so an existing extraction for the same version is reused and a new version
 * gets its own file. Failures are wrapped and sent to App.LogToServer instead of being thrown.
 */
namespace DramevanPlayer.Helpers {
	using System;
	using System.IO;
	using System.Reflection;

	public class Native {
		public static string ExportJpegDecoder() {
			try {
				Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
				AssemblyName _assemblyName = new AssemblyName(_assembly.FullName);
				var TempFolderPath = Path.GetTempPath();
				// IntPtr.Size is 8 in a 64-bit process, which picks the 64-bit DLL; otherwise the
				// 32-bit one is used.
				var DllName = (8 == IntPtr.Size) ? "dramevanJpgDc64.dll" : "dramevanJpgDc32.dll";
				var TempFilePath = TempFolderPath + DllName + "." + _assemblyName.Version;
				if (File.Exists(TempFilePath)) {
					return TempFilePath;
				}
				var manifestResourceNames = _assembly.GetManifestResourceNames();
				var stream = _assembly.GetManifestResourceStream("DramevanPlayer.Native." + DllName);
				// The copy is written to a separate file first and only renamed to the final
				// name once it is complete.
				var PartialFilePath = TempFilePath + ".part";
				using (var DllFile = File.Create(PartialFilePath)) {
					var buffer = new byte[18];
					var ByteCount = (int)stream.Length;
					// Copies in buffer-sized chunks, with the last chunk trimmed to the bytes that
					// remain.
					while (0 < ByteCount) {
						int cbToRead = Math.Min(buffer.Length, ByteCount);
						stream.Read(buffer, 0, cbToRead);
						DllFile.Write(buffer, 0, cbToRead);
						ByteCount -= cbToRead;
					}
					DllFile.Flush();
				}
				File.Move(PartialFilePath, TempFilePath);
				return TempFilePath;
			} catch (Exception ex) {
				var e = new Exception("Could not load native JpegDecoder", ex);
				App.LogToServer(e);
			}
			return null;
		}
	}
}
