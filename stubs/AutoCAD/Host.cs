// Stands in for the AutoCAD host program: opens a DXF drawing, loads a plug-in (as NETLOAD does) and
// runs the commands typed on standard input, one a line, while the plug-in's windows stay live.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD
{
    public static class Host
    {
        private static readonly List<IExtensionApplication> applications = new List<IExtensionApplication>();

        private static readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        public static void Open(string dxfFile)
        {
            ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = new ApplicationServices.Document(new Database(dxfFile));
        }

        public static void Load(string assemblyFile)
        {
            var types = Assembly.LoadFrom(assemblyFile).GetExportedTypes();
            foreach (var method in types.SelectMany(t => t.GetMethods()))
            {
                var command = method.GetCustomAttribute<CommandMethodAttribute>();
                if (command != null)
                    commands[command.GlobalName] = method;
            }
            foreach (var type in types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var application = (IExtensionApplication)Activator.CreateInstance(type);
                applications.Add(application);
                application.Initialize();
            }
        }

        public static void Run(string commandName)
        {
            if (commands.TryGetValue(commandName, out var method))
                method.Invoke(method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType), null);
            else
                Console.WriteLine("Unknown command \"" + commandName + "\"");
        }

        [STAThread]
        public static void Main(string[] args)
        {
            var windowsThread = new Control();
            windowsThread.CreateControl();
            Open(args[0]);
            Load(args[1]);
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (line.Trim().Length > 0)
                        windowsThread.Invoke((Action)(() => Run(line.Trim())));
                windowsThread.Invoke((Action)(() =>
                {
                    applications.ForEach(a => a.Terminate());
                    Application.Exit();
                }));
            }) { IsBackground = true }.Start();
            Application.Run();
        }
    }
}
