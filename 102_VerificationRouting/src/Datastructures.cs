using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace VerificationRouting
{
    /// <summary>
    /// Helper class to load new rules from "code" rules files.
    /// </summary>
    public class Extensions
    {
        /// <summary>
        /// Reads and compiles C# rules files in the provided "path" and returns a list of new rules. 
        /// </summary>
        /// <param name="path">A valid path in the filesystem</param>
        /// <returns>A list of new rules in the code given</returns>
        public static List<Rule> CompileNewRules(string path)
        {
            var rules = new List<Rule>();
            var sw = Stopwatch.StartNew();
            
            Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Debug, "Compiling all rules in directory '{0}'", path);
            
            // A missing directory is not an error; it just yields no rules.
            if (Directory.Exists(path))
            {
                // Only the top directory is searched, and each file compiles into its own
                // assembly, so rules cannot span files.
                foreach (string file in Directory.EnumerateFiles(path, "*.cs"))
                {
                    // A file whose compilation throws stops the whole load, because CompileFile
                    // rethrows.
                    rules.AddRange(CompileFile(file));
                }
            }

            sw.Stop();
            Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Debug, "Compilation completed ({0}ms); found {1} new rules", sw.ElapsedMilliseconds, rules.Count);

            return rules;
        }
        
        /// <summary>
        /// Reads and compiles the C# rules file and returns a list of new rules. 
        /// </summary>
        /// <param name="file">File to read code from</param>
        /// <returns>A list of new rules in the code given</returns>
        public static List<Rule> CompileFile(string file)
        {
            List<Rule> rules = new List<Rule>();
            try
            {
                // Select the code provider based on the input file extension.
                CodeDomProvider provider;
                // The provider follows the file extension; with the "*.cs" filter this is the C#
                // provider.
                provider = CodeDomProvider.CreateProvider(CodeDomProvider.GetLanguageFromExtension(Path.GetExtension(file)));

                CompilerParameters cp = new CompilerParameters();

                // Generate a class library instead of 
                // an executable.
                cp.GenerateExecutable = false;

                // Generates output in memory when true
                cp.GenerateInMemory = true;

                // no debug information in compiler output
                cp.IncludeDebugInformation = false;

                // These paths rest on the current directory, not the application directory, so
                // rules fail to compile if the process starts elsewhere.
                // The rule classes (VerificationRouting.dll once) are built into Common.dll.
                cp.ReferencedAssemblies.Add(Path.Combine(Directory.GetCurrentDirectory(), "Common.dll"));
                cp.ReferencedAssemblies.Add("System.dll");
                cp.ReferencedAssemblies.Add("System.Drawing.dll");
                cp.ReferencedAssemblies.Add("System.Windows.Forms.dll");
                
                // Invoke compilation of the source file.
                CompilerResults cr = provider.CompileAssemblyFromFile(cp, file);

                // On compile errors the file contributes no rules and nothing is thrown; the
                // errors only reach the log.
                if (cr.Errors.HasErrors)
                {
                    string filename = Path.GetFileName(file);
                    
                    Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "Error loading compiling file {0}", file);

                    // Display compilation errors.
                    foreach (CompilerError ce in cr.Errors)
                    {
                        Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "{0}({1},{2}): {3}: {4}", filename, ce.Line, ce.Column, ce.ErrorNumber, ce.ErrorText);
                    }
                    // Returns the still-empty list, so one bad file does not block rules from
                    // other files.
                    return rules;
                }

                // Every type in the assembly is probed, so helper classes in a rules file are
                // allowed and are simply skipped.
                foreach (Type classType in cr.CompiledAssembly.GetTypes())
                {
                    object rule = null;
                    try
                    {
                        // Only public, concrete classes with a parameterless constructor can
                        // become rules; rules that need constructor arguments cannot be loaded
                        // from files.
                        if (classType.IsClass && classType.IsPublic && !classType.IsAbstract)
                        {
                            ConstructorInfo constructor = classType.GetConstructor(Type.EmptyTypes);
                            if (constructor != null)
                            {
                                // Constructors of non-rule helper classes also run here, so their
                                // side effects happen during loading.
                                rule = constructor.Invoke(null);
                            }
                        }

                        // Only Rule subclasses are kept; other created objects are discarded.
                        if (rule is Rule)
                        {
                            rules.Add(rule as Rule);
                            Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Information, "Found new rule: {0}", rule);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A constructor that throws drops just that type; the other types in the
                        // file are still tried.
                        Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "Exception while trying to create object of type {0}: {1}", classType, ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.VerificationRouting, TracingLevel.Error, "Exception while compiling {0}: {1}", file, ex.ToString());
                // Unexpected failures, such as a provider that cannot be created, are logged and
                // then rethrown to the caller.
                throw;
            }
            return rules;
        }
    }

    /// <summary>
    /// A rule is a way to verify a desired condition in a network element.
    /// </summary>
    public abstract class Rule
    {
        public override string ToString()
        {
            return "Rule";
        }
    }

    /// <summary>
    /// A NodeRule is a verification "rule" that should check a certain condition in a network node.
    /// </summary>
    public abstract class NodeRule : Rule
    {
        public override string ToString()
        {
            return "NodeRule";
        }

        /// <summary>
        /// The base version fails every node, so a subclass that does not override Verify rejects
        /// everything.
        /// </summary>
        public virtual bool Verify(INode node, ref MethodResult mresults)
        {
            return false;
        }
    }

    /// <summary>
    /// A LinkRule is a verification "rule" that should check a certain condition in a Network Link
    /// </summary>
    public abstract class LinkRule : Rule
    {
        public override string ToString()
        {
            return "LinkRule";
        }

        /// <summary>
        /// The base version fails every link unless a subclass overrides it.
        /// </summary>
        public virtual bool Verify(IWanLink link, ref MethodResult mresults)
        {
            return false;
        }
    }

    /// <summary>
    /// A LSPRule is a verification "rule" that should check a certain condition in a LSP
    /// </summary>
    public abstract class LSPRule : Rule
    {
        public override string ToString()
        {
            return "LSPRule";
        }

        /// <summary>
        /// The base version fails every LSP unless a subclass overrides it.
        /// </summary>
        public virtual bool Verify(ILSP lsp, ref MethodResult mresults)
        {
            return false;
        }
    }

    /// <summary>
    /// A PWRule checks a condition on a pseudowire; the base Verify fails unless a subclass
    /// overrides it.
    /// </summary>
    public abstract class PWRule : Rule
    {
        public override string ToString()
        {
            return "PWRule";
        }

        public virtual bool Verify(IPseudoWire pw, ref MethodResult mresults)
        {
            return false;
        }
    }
}
