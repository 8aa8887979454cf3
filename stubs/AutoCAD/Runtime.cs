// A stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.Runtime and Autodesk.AutoCAD.Colors):
// only the members FastCAD calls.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// What the host throws when a call fails; the message names the reason, as AutoCAD's error
    /// status does.
    /// </summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Marks a method the host runs when the user enters the command's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod
    {
        ByAci = 195
    }

    public class Color
    {
        public ColorMethod ColorMethod { get; private set; }
        public short ColorIndex { get; private set; }

        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex)
        {
            return new Color { ColorMethod = colorMethod, ColorIndex = colorIndex };
        }
    }
}
