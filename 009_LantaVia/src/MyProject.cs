/*
 * Supplies the My.Computer, My.Application, My.User and My.WebServices accessors. Each accessor
 * reads a static ThreadSafeObjectProvider that creates its object on first use and keeps it in a
 * ContextValue, so later reads in the same context return that object. MyWebServices carries the
 * factory and disposal hooks named by its group-collection attribute.
 */
#pragma warning disable 1591

namespace LantaVia
{
    namespace My
    {
        /// <summary>
        /// Marked as a standard module with a hidden module name, so Visual Basic code can use its
        /// members without qualifying them by MyProject.
        /// </summary>
        [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
        [global::Microsoft.VisualBasic.HideModuleName()]
        internal sealed class MyProject
        {
            /// <summary>
            /// Helper class that allows to set/get value per thread
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
            internal sealed class ThreadSafeObjectProvider<T> where T : new()
            {
                /// <summary>
                /// Per-context slot holding this provider's instance; each provider has its own.
                /// </summary>
                private readonly global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T> m_Context;

                [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                public ThreadSafeObjectProvider()
                {
                    m_Context = new global::Microsoft.VisualBasic.MyServices.Internal.ContextValue< T > ();
                }


                /// <summary>
                /// Lazily creates the instance: a null slot means nothing has been made in this
                /// context yet, so a new T is built through its parameterless constructor and
                /// stored. All four providers use class types, so this null check works as the
                /// not-yet-created test.
                /// </summary>
                internal T GetInstance
                {
                    [global::System.Diagnostics.DebuggerHiddenAttribute()]
                    get
                    {
                        T Instance;

                        Instance = m_Context.Value;
                        if ((Instance == null))
                        {
                            Instance = global::System.Activator.CreateInstance< T > ();
                            m_Context.Value = Instance;
                        }
                        return Instance;
                    }
                }
            }

            /// <summary>
            /// The attribute names the base type of web service proxies and the two methods below
            /// as its create and dispose hooks.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::Microsoft.VisualBasic.MyGroupCollectionAttribute("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
            internal sealed class MyWebServices
            {
                /// <summary>
                /// The equality, hash and string overrides only forward to the base object and are
                /// hidden from editor lists.
                /// </summary>
                [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                public override bool Equals(object o)
                {
                    return base.Equals(global::System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(o));
                }

                [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                public override int GetHashCode()
                {
                    return base.GetHashCode();
                }

                [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                internal new global::System.Type GetType()
                {
                    return typeof(MyProject.MyWebServices);
                }

                [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                public override string ToString()
                {
                    return base.ToString();
                }
                /// <summary>
                /// Returns the given instance, or a new T when it is null, so the first access
                /// creates it.
                /// </summary>
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                private static T Create__Instance__<T>(T instance) where T : new()
                {
                    if (instance == null)
                        return new T();
                    return instance;
                }
                /// <summary>
                /// Only resets the caller's reference to the default value; nothing is called on
                /// the object itself.
                /// </summary>
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                private void Dispose__Instance__<T>(ref T instance)
                {
                    instance = default(T);
                }

                [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                public MyWebServices()
                {
                }
            }

            /// <summary>
            /// One static provider per accessor; each is created once with the class and, being
            /// readonly, never replaced.
            /// </summary>
            private static readonly ThreadSafeObjectProvider< MyComputer> m_ComputerObjectProvider = new ThreadSafeObjectProvider< MyComputer> ();
            [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
            internal static MyComputer Computer
            {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get
                {
                    // Returns the current context's MyComputer, creating it on first access.
                    return m_ComputerObjectProvider.GetInstance;
                }
            }

            private static readonly ThreadSafeObjectProvider<MyApplication> m_AppObjectProvider = new ThreadSafeObjectProvider<MyApplication>();
            [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
            internal static MyApplication Application
            {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get
                {
                    // Same lazy per-context lookup, for the application object.
                    return m_AppObjectProvider.GetInstance;
                }
            }

            private static readonly ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider = new ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();
            [global::System.ComponentModel.Design.HelpKeywordAttribute("My.User")]
            internal static global::Microsoft.VisualBasic.ApplicationServices.User User
            {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get
                {
                    // Same lazy per-context lookup, for the current user object.
                    return m_UserObjectProvider.GetInstance;
                }
            }

            private static readonly ThreadSafeObjectProvider<MyWebServices> m_MyWebServicesObjectProvider = new ThreadSafeObjectProvider<MyWebServices>();
            [global::System.ComponentModel.Design.HelpKeywordAttribute("My.WebServices")]
            internal static MyWebServices WebServices
            {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get
                {
                    // Same lazy per-context lookup, for the web services container.
                    return m_MyWebServicesObjectProvider.GetInstance;
                }
            }
        }

    }
}
#pragma warning restore 1591
