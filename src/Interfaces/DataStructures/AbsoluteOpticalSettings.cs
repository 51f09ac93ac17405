/*
 * Holds optical settings as absolute microscope values, the counterpart of the relative subclass.
 * MakeInfo renders them as an indented multi-line text block, and MakeCSVRecord fills the trailing
 * Relative column of the base header with 0. Clone builds a new instance of this type and has the
 * base class fill it.
 */
using System;

namespace Plugin.SEM.Interfaces.DataStructures
{
    public class AbsoluteOpticalSettings : OpticalSettings
    {
        public override string MakeInfo()
        {
            var export = string.Empty;
            var sep = Environment.NewLine;
            // WD and ImageShift are stored in meters and shown in mm and um. Null properties print
            // as empty.
            export += "" +
                      $"    SourceTiltXY            =  {SourceTilt?.X}, {SourceTilt?.Y}" + sep +
                      $"    Contrast (%)            =  {Contrast}" + sep +
                      $"    Brightness(%)           =  {Brightness}" + sep +
                      $"    WD [mm]                 =  {WD * 1000:F6}" + sep +
                      $"    LensAlignXY             =  {LensAlign?.X}, {LensAlign?.Y}" + sep +
                      $"    StigmatorCenteringX     =  {StigmatorCenteringX?.X}, {StigmatorCenteringX?.Y}" + sep +
                      $"    StigmatorCenteringY     =  {StigmatorCenteringY?.X}, {StigmatorCenteringY?.Y}" + sep +
                      $"    Stigmator               =  {Stigmator?.X}, {Stigmator?.Y}" + sep +
                      $"    ImageShiftXY[um]        =  {ImageShift?.DeltaX * 1e6:F4}, {ImageShift?.DeltaY * 1e6:F4}" + sep ;

            return export;
        }

        public override string MakeCSVRecord()
        {
            // Interpolating the literal {0} yields "0". The base record already ends with ", ", so
            // this appends the value for the final Relative column that MakeCSVHeader declares.
            return base.MakeCSVRecord() + $"{0}, ";

        }

        public override OpticalSettings Clone()
        {
            var clone = new AbsoluteOpticalSettings();
            // The concrete type of the clone decides which MakeInfo labels and Relative flag it
            // gets. CopyProperties only fills in the values.
            CopyProperties(clone);
            return clone;

        }
    }
}
