/*
 * Declares the delegates and event-argument types for compile, file rename and file removal
 * notifications. It also declares abstract adapter bases that wrap a final handler delegate and
 * take their equality and hash from it.
 */
using System;

namespace Eco.Ide
{
    public delegate void PostCompileEventHandler(object sender, PostCompileArgs e);

    public delegate void PreCompileEventHandler(object sender, PreCompileArgs e);

    public delegate void NamedEventHandler(object sender, NamedEventArgs e);

    public delegate void RenamedEventHandler(object sender, RenamedEventArgs e);

    /// <summary>
    /// Carries both names so handlers can map the previous file name to the current one.
    /// </summary>
    public class RenamedEventArgs : EventArgs
    {
        private readonly string m_OldName;
        private readonly string m_NewName;

        public string OldName => m_OldName;

        public string NewName => m_NewName;

        public RenamedEventArgs(string oldName, string newName)
        {
            m_OldName = oldName;
            m_NewName = newName;
        }
    }

    /// <summary>
    /// Carries the single name affected, as used for removed files.
    /// </summary>
    public class NamedEventArgs : EventArgs
    {
        private readonly string m_Name;

        public string Name => m_Name;

        public NamedEventArgs(string name)
        {
            m_Name = name;
        }
    }

    /// <summary>
    /// Reports the compiled project, whether compilation succeeded, and whether it was a code
    /// insight compile rather than a full build.
    /// </summary>
    public class PostCompileArgs
    {
        private bool m_Success;
        private bool m_CodeInsight;
        private IIdeProject m_Project;

        public PostCompileArgs(IIdeProject project, bool success, bool codeInsight)
        {
            m_Success = success;
            m_CodeInsight = codeInsight;
            m_Project = project;
        }

        public bool Success => m_Success;

        public bool CodeInsight => m_CodeInsight;

        public IIdeProject Project => m_Project;
    }

    /// <summary>
    /// Carries only the project path, not an IIdeProject instance, since compilation has not yet
    /// happened.
    /// </summary>
    public class PreCompileArgs
    {
        private bool m_CodeInsight;
        private string m_ProjectPath;

        public PreCompileArgs(string projectPath, bool codeInsight)
        {
            m_CodeInsight = codeInsight;
            m_ProjectPath = projectPath;
        }

        public bool CodeInsight => m_CodeInsight;

        public string ProjectPath => m_ProjectPath;
    }

    /// <summary>
    /// An adapter stands in for a handler, and finalDestination must not be null, or Equals and
    /// GetHashCode throw.
    /// </summary>
    public abstract class PostCompileAdapter
    {
        private PostCompileEventHandler m_FinalDestination;
        public PostCompileEventHandler FinalDestination => m_FinalDestination;

        public PostCompileAdapter(PostCompileEventHandler finalDestination)
        {
            m_FinalDestination = finalDestination;
        }

        /// <summary>
        /// Asks the wrapped delegate whether obj equals it, so an adapter matches the original
        /// handler it wraps.
        /// </summary>
        public override bool Equals(object obj)
        {
            return m_FinalDestination.Equals(obj);
        }

        /// <summary>
        /// Matches the wrapped delegate's hash, keeping hashed lookups by the original handler
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return m_FinalDestination.GetHashCode();
        }
    }

    public abstract class PreCompileAdapter
    {
        private PreCompileEventHandler m_FinalDestination;
        public PreCompileEventHandler FinalDestination => m_FinalDestination;

        public PreCompileAdapter(PreCompileEventHandler finalDestination)
        {
            m_FinalDestination = finalDestination;
        }

        public override bool Equals(object obj)
        {
            return m_FinalDestination.Equals(obj);
        }

        public override int GetHashCode()
        {
            return m_FinalDestination.GetHashCode();
        }
    }
}
