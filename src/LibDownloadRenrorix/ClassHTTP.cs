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
			public string FtpPath_RenrorixLogAnnoMese(string anno, string mese)
			{
				return FtpPath_RenrorixLogAnno(anno) + mese + "/";
			}
			public string FtpPath_RenrorixLogAnno(string anno)
			{
				return FtpPath_RenrorixLog + anno + "/";
			}
			public string FtpPath_RenrorixLog
			{
				get
				{
					return FtpPath_Renrorix + "Log/";
				}
			}

			public static string FtpPath_Renrorix
			{
				get
				{
                    return "http://updates.example/sw_update/Renrorix/";
				}
			}
			public static string FtpPath_FTDI
			{
				get
				{
					return FtpPath_Renrorix + "FTDI/";
				}
			}
			public const string pwd = "<UPDATE_PASSWORD>";
			private string _fileLocaleToUpload = "";
			public string FileRemoto
			{
				get
				{
					string ret = null;
					switch (_tipo)
					{
						case enumTipo.Renrorix:
							ret = FtpPath_Renrorix + LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetName(_fileLocaleToUpload);
							return ret;

						case enumTipo.Ftdi:
							ret = FtpPath_FTDI + LibDownloadRenrorix.My.MyProject.Computer.FileSystem.GetName(_fileLocaleToUpload);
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
