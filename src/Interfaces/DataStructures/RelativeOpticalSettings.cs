/*
 * Holds optical settings as offsets from a reference state rather than as absolute values. It
 * mirrors the absolute variant: MakeInfo prints the same fields labelled delta, MakeCSVRecord
 * marks the Relative column with 1, and Clone returns a new RelativeOpticalSettings filled by
 * CopyProperties.
 */
using System;

namespace Plugin.SEM.Interfaces.DataStructures
{
    public class RelativeOpticalSettings : OpticalSettings
    {
        public override string MakeInfo()
        {
            var export = string.Empty;
            var sep = Environment.NewLine;
            export += "" +
                      $"    delta SourceTiltXY            =  {SourceTilt?.X}, {SourceTilt?.Y}" + sep +
                      $"    delta Contrast (%)            =  {Contrast}" + sep +
                      $"    delta Brightness(%)           =  {Brightness}" + sep +
                      $"    delta WD [mm]                 =  {WD * 1000:F6}" + sep +
                      $"    delta LensAlignXY             =  {LensAlign?.X}, {LensAlign?.Y}" + sep +
                      $"    delta StigmatorCenteringX     =  {StigmatorCenteringX?.X}, {StigmatorCenteringX?.Y}" + sep +
                      $"    delta StigmatorCenteringY     =  {StigmatorCenteringY?.X}, {StigmatorCenteringY?.Y}" + sep +
                      $"    delta Stigmator               =  {Stigmator?.X}, {Stigmator?.Y}" + sep +
                      $"    delta ImageShiftXY[um]        =  {ImageShift?.DeltaX * 1e6:F4}, {ImageShift?.DeltaY * 1e6:F4}" + sep; 
            // Like the CSV record, ImageShift is stored in meters and printed in um. A null
            // ImageShift prints empty.
            return export;
        }

        public override string MakeCSVRecord()
        {
            // Interpolating the literal {1} appends "1, ", which flags this record as relative in
            // the header's final Relative column.
            return base.MakeCSVRecord() + $"{1}, ";
        }

        public override OpticalSettings Clone()
        {
            var clone = new RelativeOpticalSettings();
            CopyProperties(clone);
            return clone;

        }
    }
}
