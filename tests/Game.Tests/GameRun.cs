using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One start of the host, in its own load context so that every run begins with fresh statics,
    /// driven by the commands a player types.
    /// </summary>
    public sealed class GameRun
    {
        class Isolated : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return name.Name == "Game" || name.Name == "Stubs" || name.Name == "Host" ? LoadFromAssemblyPath(path) : null;
            }
        }

        readonly Isolated context = new Isolated();
        readonly object session;
        readonly StringWriter output = new StringWriter();
        public readonly string Data;

        public static string NewData()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public GameRun() : this(NewData())
        {
        }

        public GameRun(string data, params string[] options)
        {
            Data = data;
            Type type = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Host.Session");
            string[] args = new[] { "--data", data }.Concat(options).ToArray();
            session = Activator.CreateInstance(type, new object[] { args, output });
            type.GetMethod("Start").Invoke(session, null);
        }

        /// <summary>
        /// A new player's start with these remote config values (a JSON object).
        /// </summary>
        public static GameRun WithConfig(string json)
        {
            string file = Path.Combine(NewData(), "remote.json");
            File.WriteAllText(file, json);
            return new GameRun(NewData(), "--remote-config", file);
        }

        /// <summary>
        /// Runs one command and returns what it printed.
        /// </summary>
        public string Do(string command)
        {
            output.GetStringBuilder().Clear();
            session.GetType().GetMethod("Execute").Invoke(session, new object[] { command });
            return output.ToString();
        }

        /// <summary>
        /// Calls a static member of the game or of a stand-in inside this run.
        /// </summary>
        public object Static(string typeName, string member, params object[] args)
        {
            Type type = context.Assemblies.SelectMany(a => a.GetTypes()).First(t => t.FullName == typeName);
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                return method.Invoke(null, args);
            }
            PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (property != null)
            {
                return property.GetValue(null);
            }
            return type.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// The first active component of this type in the scene, as Object.FindObjectOfType finds it.
        /// </summary>
        public dynamic Find(string typeName)
        {
            Type type = context.Assemblies.SelectMany(a => a.GetTypes()).First(t => t.FullName == typeName);
            Type unityObject = context.Assemblies.Select(a => a.GetType("UnityEngine.Object")).First(t => t != null);
            return unityObject.GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        }

        public int Coins()
        {
            return (int) Static("CurrencyController", "GetBalance");
        }
    }
}
