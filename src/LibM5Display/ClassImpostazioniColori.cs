/*
 * Keeps display colors in an INI file in a per-user application data folder. Each enumSections
 * value is a section under its upper-cased name, and each key is a two-digit index. The
 * constructor calls Init, which opens iniObj, and every later load and save goes through it. A
 * color is saved as "ARGB integer,name", and only the integer is read back. Exceptions are
 * swallowed, and the result comes back as a bool.
 */
using LibM5Display;
using LibM5Display.Ini;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LibM5Display
{
	public class ClassImpostazioniColori
	{
		public enum enumSections
		{
			Background,
			Foreground,
			BackPanel
		}

		private IniFile iniObj;

		/// <summary>
		/// Returns null if building the folder path throws.
		/// </summary>
		private string CreaNomeFileIniColors()
		{
			string text = "";
			string result = null;
			try
			{
				string formDir = LibPaths.ClassPATH.CreaDirAppdataRenrorix();
				text = LibM5Display.My.MyProject.Computer.FileSystem.CombinePath(formDir, "RenrorixColors.ini");
				result = text;
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		public void Init()
		{
			try
			{
				string nomeFileIni = CreaNomeFileIniColors();
				string cartella = LibM5Display.My.MyProject.Computer.FileSystem.GetParentPath(nomeFileIni);
				iniObj = new IniFile(nomeFileIni);
			}
			catch (Exception ex)
			{
				// If this fails, iniObj stays null, so LoadColor and SaveColor catch the resulting
				// exception and return false.
				MessageBox.Show(ex.Message, "ClassImpostazioni", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Returns true only for a non-blank value. Otherwise value is left as the caller set it.
		/// </summary>
		private bool read(string section, string key, ref string value)
		{
			bool result = default(bool);
			try
			{
				string text = iniObj.IniReadValue(section, key);
				if (text != null && Operators.CompareString(text.Trim(), "", TextCompare: false) != 0)
				{
					value = text.Trim();
					result = true;
				}
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		/// <summary>
		/// Example: indice 3 with Foreground reads key "03" in section "FOREGROUND". A value of
		/// "-65536,Red" keeps "-65536" and gives opaque red. A non-numeric value throws in
		/// ToInteger and returns false.
		/// </summary>
		public bool LoadColor(int indice, enumSections tipo, ref Color c)
		{
			bool result = default(bool);
			try
			{
				string value = "";
				if (read(tipo.ToString().ToUpper(), Strings.Format(indice, "00"), ref value))
				{
					value = value.Trim();
					if (value.IndexOf(',') >= 0)
					{
						value = value.Split(',')[0];
					}
					c = Color.FromArgb(Conversions.ToInteger(value));
					result = true;
				}
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		/// <summary>
		/// An empty color writes nothing but still returns true.
		/// </summary>
		public bool SaveColor(int indice, enumSections tipo, Color c)
		{
			int argb = 0;
			bool result = default(bool);
			try
			{
				if (!c.IsEmpty)
				{
					string iniSection = tipo.ToString().ToUpper();
					string iniKey = Strings.Format(indice, "00");
					argb = c.ToArgb();
					iniObj.IniWriteValue(iniSection, iniKey, argb.ToString().ToUpper() + "," + c.Name);
				}
				result = true;
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		/// <summary>
		/// Slot i reads key i, and slots with nothing loaded keep their contents. Returns true even
		/// if nothing loaded, and false only if the array is null.
		/// </summary>
		public bool LoadDisplayForeColors(Color[] f)
		{
			Color c = default(Color);
			bool result = default(bool);
			try
			{
				for (int i = 0; i < f.Length; i++)
				{
					if (LoadColor(i, enumSections.Foreground, ref c))
					{
						f[i] = c;
					}
				}
				result = true;
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		public bool LoadDisplayBackColors(Color[] b)
		{
			Color c = default(Color);
			bool result = default(bool);
			try
			{
				for (int i = 0; i < b.Length; i++)
				{
					if (LoadColor(i, enumSections.Background, ref c))
					{
						b[i] = c;
					}
				}
				result = true;
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		/// <summary>
		/// Reads only key "00". The PictureBox is left unchanged if nothing loads.
		/// </summary>
		public bool LoadBackPanelColors(ref PictureBox p)
		{
			Color c = default(Color);
			bool result = default(bool);
			try
			{
				if (LoadColor(0, enumSections.BackPanel, ref c))
				{
					p.BackColor = c;
				}
				result = true;
			}
			catch (Exception ex)
			{
			}
			return result;
		}

		public ClassImpostazioniColori()
		{
			Init();
		}
	}
}
