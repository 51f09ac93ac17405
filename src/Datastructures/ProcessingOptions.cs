using Plugin.SEM.Datastructures.Enums;
using System;
using System.Runtime.Serialization;

namespace Plugin.SEM.Datastructures
{
    [DataContract]
    public class ProcessingOptions
    {
        /// <summary>
        /// Used both by the initializer and by the deserialization hook, so new and loaded objects
        /// agree.
        /// </summary>
        private const bool TolerateMissingSlicesDefault = true;
        private const double CanvasBorderSizePercentDefault = 0.05;

        /// lazy loaded so that the constructor is called only when needed
        private static LiveTrackerOptions LiveTrackerDefault => new LiveTrackerOptions();
        /// <summary>
        /// A property rather than a static field, so every read builds a fresh instance and no two
        /// ProcessingOptions ever share one DenoisingOptions.
        /// </summary>
        private static DenoisingOptions DenoisingDefault => new DenoisingOptions();

        /// <summary>
        /// it's not enough to set them when declaring the member, if you then also
        /// declare a local constructor (because you are doing some other initializations as well),
        /// then the declaration values are ignored entirely
        /// </summary>
        /// <param name="c"></param>
        [OnDeserializing]
        void SetDefaultsToNewDataMembers(StreamingContext c)
        {
            // DataContractSerializer runs no constructor or property initializer, so members
            // missing from an older file would stay false, null or 0; these assignments run before
            // the file's values are read and are overwritten by any value the file does contain.
            TolerateMissingSlices = TolerateMissingSlicesDefault;
            LiveTracker = LiveTrackerDefault;
            CanvasBorderSizePercent = CanvasBorderSizePercentDefault;
            Denoising = DenoisingDefault;
        }

        [DataMember(Order = 0)]
        public bool KeepIntermediateFolders { get; set; } = true;

        [DataMember(Order = 1)]
        public bool BackgroundCorrectionOn { get; set; } = true;

        [DataMember(Order = 2)]
        public ImageNormalizationOptions ImageNormalization { get; set; } = new ImageNormalizationOptions();

        [DataMember(Order = 3)]
        public ThumbnailsOptions Thumbnails { get; set; } = new ThumbnailsOptions();

        [DataMember(Order = 4)]
        public RegistrationOptions Registration { get; set; } = new RegistrationOptions();

        [DataMember(Order = 5)]
        public DeconvolutionOptions Deconvolution { get; set; } = new DeconvolutionOptions();

        [DataMember(Order = 6)]
        public StitchingOptions Stitching { get; set; } = new StitchingOptions();

        [DataMember(Order = 7)]
        public HybridLdmOptions HybridLdm { get; set; } = new HybridLdmOptions();

        [DataMember(Order = 8)]
        public bool TolerateMissingSlices { get; set; } = TolerateMissingSlicesDefault;   //it's not enough to set them when declaring the member, if you then also declare a local constructor, then the declaration values are ignored entirely

        [DataMember(Order = 9)]
        public LiveTrackerOptions LiveTracker { get; set; } = LiveTrackerDefault;

        /// <summary>
        /// Shares Order 9 with LiveTracker; within one order value the serializer sorts members by
        /// name, so CanvasBorderSizePercent is written before LiveTracker.
        /// </summary>
        [DataMember(Order = 9)]
        public double CanvasBorderSizePercent { get; set; } = CanvasBorderSizePercentDefault;

        /// <summary>
        /// Not a DataMember, so it is never saved and a loaded object keeps the type's default
        /// value (the first enum member), not v20.
        /// </summary>
        public VsVersion VsVersion { get; set; } = VsVersion.v20;

        [DataMember(Order = 10)]
        public DenoisingOptions Denoising { get; set; } = DenoisingDefault;
    }

    [DataContract]
    public class ImageNormalizationOptions
    {
        [DataMember(Order = 0)]
        public bool On { get; set; } = true;   //it's not enough to set them when declaring the member, if you then also declare a local constructor, then the declaration values are ignored entirely

        [DataMember(Order = 1)]
        public double Clipping { get; set; } = 0.05;
    }

    [DataContract]
    public class ThumbnailsOptions
    {
        [DataMember(Order = 0)]
        public bool On { get; set; } = true;

        /// <summary>
        /// not 180 as for Axioscans, because this is for SWs the better value 
        /// </summary>
        [DataMember(Order = 1)]
        public int Width_px { get; set; } = 1024;
    }

    [DataContract]
    public class RegistrationOptions
    {
        /// <summary>
        /// Also used by the deserialization hook, so files written before On existed load with
        /// registration on.
        /// </summary>
        private const bool OnDefault = true;  //let's keep default=yes for now, because it didn't cause any trouble with HV-datasets. 

        [DataMember(Order = 1)]
        public RegistrationTransformations Transformation { get; set; } = RegistrationTransformations.Affine;

        [OnDeserializing]
        void SetDefaultsToNewDataMembers(StreamingContext c)
        {
            // Without this, a file lacking On would load it as false and silently switch
            // registration off.
            On = OnDefault;
        }

        [DataMember(Order = 3)]
        [Obsolete("Registration can be performed also in the single-energy case (without deconvolution) now. To check if Registration is on, use the 'On' property instead.")]
        public bool OnIfDeconvolutionOff { get; set; } = true;

        /// <summary>
        /// No initializer, so a new object starts with the first enum member.
        /// </summary>
        [DataMember(Order = 0)]
        public RegistrationAlgorithms Algorithm { get; set; }

        [DataMember(Order = 4)]
        public bool On { get; set; } = OnDefault;
    }

    [DataContract]
    public class DeconvolutionOptions
    {
        [DataMember(Order = 0)]
        public bool On { get; set; } = true;

        [DataMember(Order = 1)]
        public int MaxIterations { get; set; } = 100;

        [DataMember(Order = 2)]
        public int GPUIterations { get; set; } = 20;
    }

    [DataContract]
    public class StitchingOptions
    {
        private const bool PreferLessExposedPixelsDefault = true;

        [DataMember(Order = 0)]
        public bool Blending { get; set; }

        [OnDeserializing]
        void SetDefaultsToNewDataMembers(StreamingContext c)
        {
            // Keeps older files that lack this member from loading with it switched off.
            PreferLessExposedPixels = PreferLessExposedPixelsDefault;
        }

        [DataMember(Order = 1)]
        public double CanvasMarginSize_relative { get; set; } = 0.05;  //5%

        /// <summary>
        /// When blending SEM-image with its median and we see a blown out overexposed area which we'd like to bring back some shape, 
        /// we can prefer the median in this area of the STIR-image for blending and become the same weighted median in the end, 
        /// while elsewhere preferring the SEM-image for blending.
        /// Use to have continuous transition from preferring STIR-image to median in severaly blow-out-areas as well (back- in dark-areas).
        /// Otherwise we'd get a two-layered picture (so that it's not clear, what's STIR and what not)
        /// </summary>
        [DataMember(Order = 2)]
        public bool PreferLessExposedPixels { get; set; } = PreferLessExposedPixelsDefault;
    }

    [DataContract]
    public class HybridLdmOptions
    {
        private const bool OnDefault = true;

        [DataMember]
        public bool DebugHybridWriter { get; set; }

        [OnDeserializing]
        void SetDefaultsToNewDataMembers(StreamingContext c)
        {
            // Keeps older files that lack On from loading with the hybrid step switched off.
            On = OnDefault;
        }

        /// <summary>
        /// it's not enough to have Order between 0 und 3 here, otherwise we get this problem: http://stackoverflow.com/a/640262/6237448
        /// </summary>
        [DataMember(Order = 2)]
        public bool On { get; set; } = OnDefault;
    }

    [DataContract]
    public class LiveTrackerOptions
    {
        /// <summary>
        /// Members without Order are written before all ordered ones, alphabetically.
        /// </summary>
        [DataMember]
        public int LiveTrackerMaxResultWidth { get; set; } = 8192;

        [DataMember]
        public double LiveTrackerMedianRadius { get; set; } = 1.6;

        [DataMember]
        public double LiveTrackerGaussStDev { get; set; } = 1.2;

        /// <summary>
        /// Not a DataMember: never saved, and a loaded object reads false because no initializer
        /// runs during deserialization.
        /// </summary>
        public bool Use { get; set; } = true;
    }

    [DataContract]
    public class DenoisingOptions
    {
        /// it's not enough to set them when declaring the member, if you then also
        /// declare a local constructor (because you are doing some other initializations as well),
        /// then the declaration values are ignored entirely

        [DataMember]
        public bool On { get; set; } = false;

        /// <summary>
        /// This class has no deserialization hook, so members absent from a file load as 0 or false
        /// instead of these values.
        /// </summary>
        [DataMember]
        public int MedianRadius { get; set; } = 1;

        [DataMember]
        public double MedianStrength { get; set; } = 1.0;

        [DataMember]
        public double GaussianBlurStDev { get; set; } = 1.2;
    }
}
