/*
 * Lets the user edit a display's colour palette live, with OK to keep the changes and Cancel to
 * undo them. On load it snapshots the display's foreground colours, background colours and
 * back-panel colour, then fills 16 foreground pickers, 8 background pickers and one back-panel
 * picker from saved settings, falling back to the snapshot. Each picker change is written straight
 * into the display. OK persists the display's current colours through impColors. Cancel copies the
 * snapshot back into the display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LibM5Display {
    public partial class DialogColor {
	    /// <summary>
	    /// Must be assigned before the form loads, because every handler reads it.
	    /// </summary>
	    public usrM5Display display;

	    /// <summary>
	    /// These starting sizes are replaced in creaCopiaColori by arrays matching the display's
	    /// own lengths.
	    /// </summary>
	    private Color[] ColorForegroundIniz = new Color[16];
	    private Color[] ColorBackgroundIniz = new Color[8];
	    private Color ColorBackPanel; 

	    private ClassImpostazioniColori impColors = new ClassImpostazioniColori();

        public DialogColor()
        {
            Load += DialogColor_Load;
            InitializeComponent();
        }



        /// <summary>
        /// Saves what is in the display's arrays rather than reading the pickers, because every
        /// picker change has already been pushed into the display.
        /// </summary>
        private void OK_Button_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i <= display.afObjColorForeground.Length - 1; i++)
                {
                    impColors.SaveColor(i, ClassImpostazioniColori.enumSections.Foreground, display.afObjColorForeground[i]);
                }

                for (int i = 0; i <= display.afObjColorBackground.Length - 1; i++)
                {
                    impColors.SaveColor(i, ClassImpostazioniColori.enumSections.Background, display.afObjColorBackground[i]);
                }

                // The back panel is stored as entry 0 of its own section, the same key
                // AssegnaColori reads back.
                impColors.SaveColor(0, ClassImpostazioniColori.enumSections.BackPanel, display.PictureBoxDisplay1.BackColor);

            }
            catch (Exception ex)
            {
                // The colours were not saved, so the dialog stays open.
                MessageBox.Show(ex.Message, "DialogColor: save", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The designer gives OK_Button no DialogResult, so the result is set here, and only
            // after every save succeeded.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {

            // Undoes both picker edits and a "Load Default" by copying the snapshot back into the
            // display; settings already saved are untouched.
            ripristinaColori();

            DialogResult = DialogResult.Cancel;
            Close();
	    }

	    private void creaCopiaColori()
	    {
	      try
	      {
		    // The arrays are sized from the display so that ripristinaColori, which loops over the
		    // display's lengths, stays in range.
		    ColorForegroundIniz = new Color[display.afObjColorForeground.Length];
		    ColorBackgroundIniz = new Color[display.afObjColorBackground.Length];
		    for (int i = 0; i <= display.afObjColorForeground.Length - 1; i++)
		    {
                    ColorForegroundIniz[i] = display.afObjColorForeground[i];
                }

                for (int i = 0; i <= display.afObjColorBackground.Length - 1; i++)
		    {
                    ColorBackgroundIniz[i] = display.afObjColorBackground[i];
                }

                ColorBackPanel = display.PictureBoxDisplay1.BackColor;

            }
            catch (Exception ex)
	      {
		    MessageBox.Show( ex.Message, "DialogColor.creaCopiaColori", MessageBoxButtons.OK, MessageBoxIcon.Error );

		    }
	    }

	    private void ripristinaColori()
	    {
	      try
	      {
		  for (int i = 0; i <= display.afObjColorForeground.Length - 1; i++)
		  {
                    display.afObjColorForeground[i] = ColorForegroundIniz[i];
                }

                for (int i = 0; i <= display.afObjColorBackground.Length - 1; i++)
		  {
                    display.afObjColorBackground[i] = ColorBackgroundIniz[i];
                }

                display.PictureBoxDisplay1.BackColor = ColorBackPanel;

	      }
	      catch (Exception ex)
	      {
		    MessageBox.Show( ex.Message, "DialogColor.ripristinaColori", MessageBoxButtons.OK, MessageBoxIcon.Error );

		    }
	    }



	    /// <summary>
	    /// List position equals each picker's Indice from the designer (Usrcolor13 is 12,
	    /// Usrcolor14 is 13), so lf[i] and lb[i] match palette entry i.
	    /// </summary>
	    List<usrcolor> lf = new List<usrcolor>();
	    List<usrcolor> lb = new List<usrcolor>();




	    private void DialogColor_Load(object sender, EventArgs e)
        {
			try
			{
				// Must run before AssegnaColori, whose fallbacks read the snapshot.
				creaCopiaColori();

				lf.Add(Usrcolor1);
				lf.Add(Usrcolor2);
				lf.Add(Usrcolor3);
				lf.Add(Usrcolor4);
				lf.Add(Usrcolor5);
				lf.Add(Usrcolor6);
				lf.Add(Usrcolor7);
				lf.Add(Usrcolor8);
				lf.Add(Usrcolor9);
				lf.Add(Usrcolor10);
				lf.Add(Usrcolor11);
				lf.Add(Usrcolor12);
				lf.Add(Usrcolor13);
				lf.Add(Usrcolor14);
				lf.Add(Usrcolor15);
				lf.Add(Usrcolor16);

				lb.Add(usrBackColor00);
				lb.Add(usrBackColor01);
				lb.Add(usrBackColor02);
				lb.Add(usrBackColor03);
				lb.Add(usrBackColor04);
				lb.Add(usrBackColor05);
				lb.Add(usrBackColor06);
				lb.Add(usrBackColor07);

				AssegnaColori();

			}
			catch( Exception ex )
			{
				MessageBox.Show( ex.Message, "DialogColor_Load", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			}
            
	    private void AssegnaColori()
	    {
            Color c = default(Color);
            Color f = default(Color);
            Color g = default(Color);
	      try
	      {
		    for (int i = 0; i <= lf.Count - 1; i++)
		    {
			    // When no stored value is found, LoadColor returns false and the snapshot colour
			    // is shown instead. Here i runs from 0 to 15, so the snapshot needs at least 16
			    // entries, or the catch reports the error and later pickers stay unset.
			    if( impColors.LoadColor( i, ClassImpostazioniColori.enumSections.Foreground, ref c ) )
                {
					lf[i].SetColor( c );
				}
				else
					lf[i].SetColor( ColorForegroundIniz[i] );
			}

		    for (int i = 0; i <= lb.Count - 1; i++)
		    {
                if( impColors.LoadColor( i, ClassImpostazioniColori.enumSections.Background, ref f ) )
                {
					lb[i].SetColor( f );
				}
				else
					lb[i].SetColor( ColorBackgroundIniz[i] );
			}

                if ( impColors.LoadColor( 0, ClassImpostazioniColori.enumSections.BackPanel, ref g ) )
                {
                    UsrcolorBack.SetColor( g );
                }
			    else
			    UsrcolorBack.SetColor( ColorBackPanel );

		  }
		  catch( Exception ex )
		  {
			MessageBox.Show( ex.Message, "AssegnaColori", MessageBoxButtons.OK, MessageBoxIcon.Error );
		  }
	    }




	    private void Usrcolorx_ColoreCambiato( int i, Color c )
        {
	      try
	      {
		    // The index goes straight into the display's array; a value outside its bounds is
		    // caught and shown rather than thrown.
		    display.afObjColorForeground[i] = c;

		  }
		  catch( Exception ex )
		  {
			MessageBox.Show( ex.Message, "Usrcolorx_ColoreCambiato", MessageBoxButtons.OK, MessageBoxIcon.Error );
		  }
		  }

	    private void usrBackColor0x_ColoreCambiato( int i, Color c )
	    {
	      try
	      {
		    display.afObjColorBackground[i] = c;

		  }
		  catch( Exception ex )
		  {
		MessageBox.Show( ex.Message, "usrBackColor0x_ColoreCambiato", MessageBoxButtons.OK, MessageBoxIcon.Error );
		  }
		  }


	    private void Button1_Click(object sender, EventArgs e)
        {
	      try
	      {
			// Disabled while defaults reload to stop repeated clicks; the finally block re-enables
			// it even after a failure.
			Button1.Enabled = false;

			display.LoadDefaultColors();
		    // The pickers are refreshed from the display arrays that LoadDefaultColors has just
		    // reset. The back-panel picker is not refreshed here.
		    for (int i = 0; i <= lf.Count - 1; i++)
		    {
                lf[i].SetColor( display.afObjColorForeground[i] );
            }

            for (int i = 0; i <= lb.Count - 1; i++)
		    {
				lb[i].SetColor( display.afObjColorBackground[i] );
			}
		  }
		  catch( Exception ex )
		  {
			MessageBox.Show( ex.Message, "LoadDefaultColors", MessageBoxButtons.OK, MessageBoxIcon.Error );
		  }
          finally
          {
			Button1.Enabled = true;
		  }
        }


	    private void Usrcolor17_ColoreCambiato( int i, Color c )
	    {
		    // The index is ignored because there is only one back panel; the colour reaches the
		    // display through SetColorPanelDisplay.
		    display.SetColorPanelDisplay( c );

		  }

	    private void Usrcolor17_Load(object sender, EventArgs e)
	    {

		  }


	}
}
