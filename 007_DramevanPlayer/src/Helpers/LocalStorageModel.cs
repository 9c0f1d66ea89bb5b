/*
 * Persists the audio volume and mute flag as raw BitConverter bytes in per-application isolated
 * storage under Settings/Audio. Getters fall back to a default when the file is missing,
 * unreadable or holds an out-of-range volume, and setters overwrite the file. One static lock
 * serialises every read and write.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using System.Security;
namespace DramevanPlayer.Helpers
{
	internal class LocalStorageModel
	{
        private static object _lock = new object();

		public static double GetVolume(double defaultVolume)
		{
			// Example: a stored 0.5 is returned as is, while a stored 1.5 or a missing file
			// returns defaultVolume.
			double result = defaultVolume;
			string directoryPath = Path.Combine("Settings", "Audio");
			string path = Path.Combine(directoryPath, "volume");
			// A double occupies 8 bytes in BitConverter form.
			int cbBuffer = 8;
			byte[] buffer;
			buffer = GetBuffer(directoryPath, path, cbBuffer);
			if (null != buffer)
			{
				int num = buffer.Length;
                // Starting at -1, which lies outside the accepted range, means a buffer of the
                // wrong size falls through to the default.
                double num2 = -1.0;
				if (num == cbBuffer)
				{
					num2 = BitConverter.ToDouble(buffer, 0);
				}
				// Only volumes between 0.0 and 1.0 inclusive are accepted.
				if (num2 <= 1.0 && num2 >= 0.0)
				{
					result = num2;
				}
			}
			return result;
		}
		public static bool GetIsMuted()
		{
			// Not muted unless a one-byte mute file is read successfully.
			bool result = false;
			string directoryPath = Path.Combine("Settings", "Audio");
			string path = Path.Combine(directoryPath, "mute");
			int cbBuffer = 1;
			byte[] buffer = GetBuffer(directoryPath, path, cbBuffer);
			if (null != buffer)
			{
				int num = buffer.Length;
				bool flag = false;
				if (num == cbBuffer)
				{
					try
					{
						// BitConverter.ToBoolean treats any nonzero byte as true.
						flag = BitConverter.ToBoolean(buffer, 0);
						result = flag;
					}
					catch
					{
					}
				}
			}
			return result;
		}
		public static void SetVolume(double volume)
		{
			string directoryPath = Path.Combine("Settings", "Audio");
			string path = Path.Combine(directoryPath, "volume");
			byte[] buffer = BitConverter.GetBytes(volume);
			WriteBuffer(directoryPath, path, buffer);
		}
		public static void SetIsMuted(bool isMuted)
		{
			string directoryPath = Path.Combine("Settings", "Audio");
			string path = Path.Combine(directoryPath, "mute");
			byte[] buffer = BitConverter.GetBytes(isMuted);
			WriteBuffer(directoryPath, path, buffer);
		}
		/// <summary>
		/// Returns null when the directory or file is missing or the store throws an
		/// isolated-storage or security exception; otherwise it returns an array of exactly
		/// cbBuffer bytes. Read's return count is not checked, so bytes that a short file does not
		/// fill stay zero.
		/// </summary>
		private static byte[] GetBuffer(string dir, string file, int cbBuffer)
		{
			byte[] result = null;
			lock (_lock)
			{
				try
				{
					using (IsolatedStorageFile userStoreForApplication = IsolatedStorageFile.GetUserStoreForApplication())
					{
						if (userStoreForApplication.DirectoryExists(dir) && userStoreForApplication.FileExists(file))
						{
							using (IsolatedStorageFileStream isolatedStorageFileStream = userStoreForApplication.OpenFile(file, FileMode.Open))
							{
								try
								{
									byte[] array = new byte[cbBuffer];
									isolatedStorageFileStream.Read(array, 0, cbBuffer);
									result = array;
								}
								catch
								{
								}
							}
						}
					}
				}
				catch (IsolatedStorageException)
				{
				}
				catch (SecurityException)
				{
				}
			}
			return result;
		}
		/// <summary>
		/// Returns false only when the store raises an isolated-storage or security exception;
		/// errors from the write itself are caught inside and still return true.
		/// </summary>
		private static bool WriteBuffer(string dir, string file, byte[] buffer)
		{
            // Shares the lock with GetBuffer, so a read never overlaps a write.
            lock (_lock)
            {
                IsolatedStorageFile userStoreForApplication;
                try
                {
                    using ((userStoreForApplication = IsolatedStorageFile.GetUserStoreForApplication()))
                    {
                        // CreateDirectory does nothing if the directory already exists.
                        userStoreForApplication.CreateDirectory(dir);
                        long availableFreeSpace = userStoreForApplication.AvailableFreeSpace;
                        // FileMode.Create truncates any existing file, so each setter replaces the
                        // previous value instead of appending to it.
                        using (IsolatedStorageFileStream isolatedStorageFileStream = new IsolatedStorageFileStream(file, FileMode.Create, FileAccess.Write, FileShare.ReadWrite, userStoreForApplication))
                        {
                            try
                            {
                                isolatedStorageFileStream.Write(buffer, 0, buffer.Length);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch (IsolatedStorageException)
                {
                    return false;
                }
                catch (SecurityException)
                {
                    return false;
                }
                return true;
            }
		}
    }
}
