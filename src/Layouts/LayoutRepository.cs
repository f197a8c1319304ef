/*
 * Stores keypad layouts as indented JSON files, one per layout, in an FS-Keypad/Keypads folder
 * under the user's local application data. Each Layout carries its own Path: Load, Create and
 * SaveAsNew set it, and Save and Delete act on whatever file it names. New files get a random GUID
 * name. FindAll loads every .json file in the folder and skips any that fail.
 */
namespace BelnoBex.FlightSimulation.FsKeypad.Layouts
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using Newtonsoft.Json;
    using BelnoBex.FlightSimulation.FsKeypad.Layouts;
    using Serilog;

    public class LayoutRepository : ILayoutRepository
    {
        /// <summary>
        /// Full folder path, computed once in the constructor; every new layout file is placed
        /// here.
        /// </summary>
        private readonly string mLayoutFolder;

        public LayoutRepository()
        {
            this.mLayoutFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "FS-Keypad",
                "Keypads");
            // Creates the folder if it is absent and does nothing if it already exists, so FindAll
            // can list it right away.
            Directory.CreateDirectory(this.mLayoutFolder);
        }

        public List<Layout> FindAll()
        {
            var layouts = new List<Layout>();

            string[] layoutFiles;
            try
            {
                layoutFiles = Directory.GetFiles(this.mLayoutFolder, "*.json");
            }
            catch (Exception ex)
            {
                // A failure to list the folder is logged, and the method returns an empty list
                // instead of throwing.
                Log.Error(ex, "Error locating keypad layout files.");
                return layouts;
            }

            foreach (var layoutFile in layoutFiles)
            {
                try
                {
                    // A file that cannot be read or parsed is left out without logging, so one bad
                    // file does not hide the rest.
                    layouts.Add(this.Load(layoutFile));
                }
                catch
                {
                }
            }

            return layouts;
        }

        public void Delete(Layout layout)
        {
            try
            {
                File.Delete(layout.Path);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error deleting keypad layout.");
                // Rethrows the same exception after logging, so callers still see the failure.
                throw;
            }
        }

        public Layout Load(string path)
        {
            var layout = JsonConvert.DeserializeObject<Layout>(File.ReadAllText(path));
            // Path is set from the file actually read, overriding whatever the JSON held, so a
            // later Save writes back to that same file.
            layout.Path = path;

            return layout;
        }

        public void Save(Layout layout)
        {
            File.WriteAllText(layout.Path, JsonConvert.SerializeObject(
                layout,
                Formatting.Indented,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
        }

        public void SaveAsNew(Layout layout)
        {
            // Giving the layout a new GUID path leaves the file it was loaded from untouched, so
            // the result is a separate copy on disk.
            var fileName = Guid.NewGuid().ToString();
            layout.Path = Path.Combine(mLayoutFolder, $"{fileName}.json");

            File.WriteAllText(
                layout.Path,
                JsonConvert.SerializeObject(
                    layout,
                    Formatting.Indented,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
        }

        public Layout Create(string name)
        {
            var layout = new Layout
            {
                Name = name,
            };

            var fileName = Guid.NewGuid().ToString();
            layout.Path = Path.Combine(mLayoutFolder, $"{fileName}.json");

            Save(layout);

            return layout;
        }

        /// <summary>
        /// Round-trips the layout through JSON to produce a separate object graph. Properties that
        /// are null in the source are omitted, so in the copy they keep whatever value a new Layout
        /// starts with.
        /// </summary>
        public Layout Clone(Layout layout)
        {
            return JsonConvert.DeserializeObject<Layout>(
                JsonConvert.SerializeObject(
                    layout,
                    Formatting.Indented,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
        }
    }
}
