/*
 * Declares the operations for listing, loading by path, creating by name, saving, copying and
 * deleting keypad layouts.
 */
using Newtonsoft.Json;
using Serilog;
using System.Collections.Generic;

namespace BelnoBex.FlightSimulation.FsKeypad.Layouts;

public interface ILayoutRepository
{
    List<Layout> FindAll();
    Layout Load(string path);
    Layout Create(string name);
    void Save(Layout layout);
    void SaveAsNew(Layout layout);
    void Delete(Layout layout);
    Layout Clone(Layout layout);
}
