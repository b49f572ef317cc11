/*
 * Turns a diagnostic mode into a command text of the form "DIAGF=<decimal value>". Each hardware
 * group has its own bit field in the integer: the coils use bits 0-1, and outputs 1 to 4 use one
 * hex digit each. Analog outputs, sample-hold, inputs and ADC use the higher bits. Each
 * *_DIAG_BITS member is the mask for its group, so modes from different groups can be OR-ed into
 * one value.
 */
using Microsoft.VisualBasic;
using System;

namespace LibM5
{
    public class ClassDiagf
    {
        public enum enumDiagf
        {
            NORMAL_WORKING = 0,
            FORCE_PHASE_A = 1,
            FORCE_PHASE_B = 2,
            FORCE_COILS_OFF = 3,
            /// <summary>
            /// Same value as FORCE_COILS_OFF, because that mode sets both coil bits.
            /// </summary>
            COILS_DIAG_BITS = 3,
            FORCE_OUT1_ON = 0x10,
            FORCE_OUT1_OFF = 32,
            FORCE_OUT1_FREQ = 48,
            FORCE_OUT1_INP1 = 0x40,
            FORCE_OUT1_INP2 = 0x50,
            FORCE_OUT1_FREQ2 = 96,
            OUT1_DIAG_BITS = 240,
            FORCE_OUT2_ON = 0x100,
            FORCE_OUT2_OFF = 0x200,
            FORCE_OUT2_FREQ = 0x300,
            FORCE_OUT2_INP1 = 0x400,
            FORCE_OUT2_INP2 = 0x500,
            FORCE_OUT2_FREQ2 = 0x600,
            OUT2_DIAG_BITS = 3840,
            FORCE_OUT3_ON = 0x1000,
            FORCE_OUT3_OFF = 0x2000,
            FORCE_OUT3_FREQ = 0x3000,
            FORCE_OUT3_INP1 = 0x4000,
            FORCE_OUT3_INP2 = 0x5000,
            FORCE_OUT3_FREQ2 = 0x6000,
            OUT3_DIAG_BITS = 61440,
            FORCE_OUT4_ON = 0x10000,
            FORCE_OUT4_OFF = 0x20000,
            FORCE_OUT4_FREQ = 196608,
            FORCE_OUT4_INP1 = 0x40000,
            FORCE_OUT4_INP2 = 327680,
            FORCE_OUT4_FREQ2 = 393216,
            OUT4_DIAG_BITS = 983040,
            FORCE_AOUT_4MA = 0x100000,
            FORCE_AOUT_20MA = 0x200000,
            /// <summary>
            /// These equal FORCE_AOUT_4MA and FORCE_AOUT_20MA, so both names produce the same
            /// command.
            /// </summary>
            FORCE_AOUT1_4MA = 0x100000,
            FORCE_AOUT1_20MA = 0x200000,
            FORCE_AOUT2_4MA = 0x400000,
            FORCE_AOUT2_20MA = 0x800000,
            AOUT_DIAG_BITS = 0xF00000,
            FORCE_SH_HOLD = 0x1000000,
            FORCE_SH_SAMPLE = 0x2000000,
            SH_DIAG_BITS = 0x3000000,
            FORCE_INPUTS_GND = 0x4000000,
            FORCE_INPUTS_OPEN = 0x8000000,
            INPUTS_DIAG_BITS = 0xC000000,
            FORCE_ADC_GND = 0x10000000,
            ADC_DIAG_BITS = 0x10000000,
            /// <summary>
            /// -1 sets every bit of the int, so it overlaps every group mask.
            /// </summary>
            DIAG_MODE_ACTIVE = -1
        }

        public static string CreateCommand(enumDiagf tipo)
        {
            try
            {
                // The cast writes the decimal value. FORCE_OUT2_FREQ gives "DIAGF=768", and
                // FORCE_PHASE_A | FORCE_OUT1_ON gives "DIAGF=17".
                return "DIAGF=" + ((int)tipo).ToString();
            }
            catch (Exception ex)
            {
            }

            return null;
        }
    }
}
