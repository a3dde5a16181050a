// xsharp globals
#pragma warning disable 1591
#pragma warning disable 162
global using System;
global using System.Collections.Generic;
global using System.ComponentModel;
global using System.Diagnostics;
global using System.Diagnostics.CodeAnalysis;
global using System.IO;
global using System.Linq;
global using System.Reflection;
global using System.Runtime.InteropServices;
global using System.Runtime.CompilerServices;
global using Microsoft.Win32;
global using System.Windows.Forms;
#pragma warning restore 162
#pragma warning restore 1591


/// <summary>
/// Prepares and tears down the XSharp runtime around the application. xsharp_init records the
/// program module, switches the listed compiler options off and sets the Vulcan dialect, then runs
/// library and program init procedures. xsharp_exit runs the matching shutdown procedures. Start
/// calls init before showing the form, and exit in a finally block.
/// </summary>
internal static class Module1 {

    internal static void xsharp_init() {
        try {
            XSharp.RuntimeState.AppModule = typeof(global::TestrightSLEMini.Exe.Functions).Module;
            XSharp.RuntimeState.CompilerOptionOVF = false;
            XSharp.RuntimeState.CompilerOptionVO11 = false;
            XSharp.RuntimeState.CompilerOptionVO13 = false;
            XSharp.RuntimeState.CompilerOptionFox2 = false;
            XSharp.RuntimeState.Dialect = XSharp.XSharpDialect.Vulcan;
            rightSLElib.Functions.InitProcs( );
            XSharp.RT.Functions.InitProcs( );
            XSharp.VO.Functions.InitProcs( );
            TestrightSLEMini.Exe.Functions.InitProcedures( );
        } catch (System.Exception __err ) {
            // The original failure is kept as the inner exception, so the cause of a failed init
            // procedure stays visible.
            throw new System.Exception("Error when executing code in INIT procedure(s)", __err);
        }
    }

    internal static void xsharp_exit() {
        // Libraries shut down in the same order they were initialised.
        rightSLElib.Functions.ShutdownProcs( );
        XSharp.RT.Functions.ShutdownProcs( );
        XSharp.VO.Functions.ShutdownProcs( );
        TestrightSLEMini.Exe.Functions.ExitProcedures( );
    }

}
