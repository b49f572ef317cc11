/*
 * Builds the HTTP addresses of the update server: a base directory, an FTDI subdirectory under it,
 * and a Log path nested by year and month. Each path ends in a slash so that a file name can be
 * appended directly. ConnParams pairs a local file with a target type, and FileRemoto joins that
 * file's bare name onto the directory that matches the type.
 */
namespace LibDownloadRenrorix
{
	public class ClassHTTP
	{
		public class ConnParams
		{
			public enum enumTipo
			{
				Renrorix,
				Ftdi
			}

			public const string user = "<UPDATE_USER>";
			/// <summary>
			/// The result is the Log path, then anno, then mese, each followed by a slash; for
			/// example, arguments "A" and "B" give base + "Log/A/B/". The arguments are not
			/// checked.
			/// </summary>
			public string HttpPath_RenrorixLogAnnoMese(string anno, string mese)
			{
				return HttpPath_RenrorixLogAnno(anno) + mese + "/";
			}
			public string HttpPath_RenrorixLogAnno(string anno)
			{
				return HttpPath_RenrorixLog + anno + "/";
			}
			public string HttpPath_RenrorixLog
			{
				get
				{
					return HttpPath_Renrorix + "Log/";
				}
			}

			public static string HttpPath_Renrorix
			{
				get
				{
                    return "http://updates.example/sw_update/Renrorix/";
				}
			}
			public static string HttpPath_FTDI
			{
				get
				{
					return HttpPath_Renrorix + "FTDI/";
				}
			}
			public const string pwd = "<UPDATE_PASSWORD>";
			private string _fileLocaleToUpload = "";
			/// <summary>
			/// Only the file name of the local path is kept, so its folders are dropped. A tipo
			/// outside the two enum members falls through and returns null.
			/// </summary>
			public string FileRemoto
			{
				get
				{
					string ret = null;
					switch (_tipo)
					{
						case enumTipo.Renrorix:
							ret = HttpPath_Renrorix + LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetName(_fileLocaleToUpload);
							return ret;

						case enumTipo.Ftdi:
							ret = HttpPath_FTDI + LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetName(_fileLocaleToUpload);
							return ret;

					}
					return ret;
				}
			}

			enumTipo _tipo;

			public ConnParams(string fileLocaleToUpload, enumTipo tipo)
			{
				_fileLocaleToUpload = fileLocaleToUpload;
				_tipo = tipo;
			}
		}

	}
}
