// Build step, stand-in adaptation of System.Data.SQLite.EF6 1.0.115.5 to System.Data.SQLite 2.0.4 (managed,
// on the system's libsqlite3): rewrites a copy of the provider so that
// 1. its one call of SQLiteConnection.ParseConnectionString(string, bool, bool), which 2.0.4 lacks, calls the
//    overload with a fourth bool (strict) given false;
// 2. its insert SQL uses SQLite's built-in changes() in place of last_rows_affected(), which only the native
//    SQLite.Interop defines.
// Usage: SQLiteEF6Patch <provider dll> <System.Data.SQLite 2.0.4 dll> <output dll>
using System;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

static class Program
{
    static int Main(string[] args)
    {
        var resolver = new DefaultAssemblyResolver();
        resolver.AddSearchDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(args[1])));
        var provider = AssemblyDefinition.ReadAssembly(args[0], new ReaderParameters { AssemblyResolver = resolver });
        var sqlite = AssemblyDefinition.ReadAssembly(args[1]);
        var parse = sqlite.MainModule.GetType("System.Data.SQLite.SQLiteConnection").Methods
            .Single(m => m.Name == "ParseConnectionString" && m.Parameters.Count == 4);
        int calls = 0, strings = 0;
        foreach (var method in provider.MainModule.Types.SelectMany(t => t.Methods).Where(m => m.HasBody))
        {
            var il = method.Body.GetILProcessor();
            foreach (var ins in method.Body.Instructions.ToList())
            {
                var called = ins.Operand as MethodReference;
                if (ins.OpCode == OpCodes.Call && called != null && called.Name == "ParseConnectionString" && called.Parameters.Count == 3)
                {
                    il.InsertBefore(ins, il.Create(OpCodes.Ldc_I4_0));
                    ins.Operand = provider.MainModule.ImportReference(parse);
                    calls++;
                }
                var text = ins.Operand as string;
                if (ins.OpCode == OpCodes.Ldstr && text.Contains("last_rows_affected()"))
                {
                    ins.Operand = text.Replace("last_rows_affected()", "changes()");
                    strings++;
                }
            }
        }
        provider.Write(args[2]);
        Console.WriteLine("SQLiteEF6Patch: {0} call(s) and {1} string(s) rewritten", calls, strings);
        return calls == 1 && strings >= 1 ? 0 : 1;
    }
}
