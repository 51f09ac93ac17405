using System;
using System.IO;
using System.Runtime.Serialization;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.DataStructures;

namespace Plugin.SEM.Example
{
    /// <summary>
    /// Shows how the plug-in's parts use the library's shared data types.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Processing options are saved as DataContract XML and loaded back.
            var path = args.Length > 0 ? args[0] : "processing-options.xml";
            var serializer = new DataContractSerializer(typeof(ProcessingOptions));
            using (var file = File.Create(path))
                serializer.WriteObject(file, new ProcessingOptions());
            ProcessingOptions loaded;
            using (var file = File.OpenRead(path))
                loaded = (ProcessingOptions)serializer.ReadObject(file);
            Console.WriteLine($"Loaded {path}: Registration={loaded.Registration.Transformation}, MaxIterations={loaded.Deconvolution.MaxIterations}, CanvasBorderSizePercent={loaded.CanvasBorderSizePercent}");

            // A scan setting whose horizontal field width is unknown gets it from the others.
            Console.WriteLine("Scan: " + AqSetting.CreateAndFillMissing(0, 5e-6, 2000, 1000, 1).Info());

            // A beam-shift correction becomes a stage move, here at a scan rotation of 90 degrees.
            Console.WriteLine("Stage: " + new BeamShiftXYCorrection(1e-6, 0).ToStage(90));

            // Optical settings are exported as CSV; fields that are not set stay empty.
            var optics = new AbsoluteOpticalSettings { Contrast = 42, Brightness = 48, WD = 0.005, Stigmator = Pair.Create(0.1, -0.2) };
            Console.WriteLine(optics.MakeCSVHeader());
            Console.WriteLine(optics.MakeCSVRecord());

            // A notifying list reports each change to its subscribers.
            var list = new NotifyingList<string>();
            list.CollectionChanged += (sender, e) => Console.WriteLine($"{e.Action}: new={e.NewItems?[0]} old={e.OldItems?[0]} index={Math.Max(e.NewStartingIndex, e.OldStartingIndex)}");
            list.Add("Focus");
            list[0] = "Stigmator";
            list.Remove("Stigmator");
        }
    }
}
