using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Eco.VsWizards {
	/// <summary>
	/// Expands the wizard's template files: every $name$ in a template is replaced by the value of
	/// name, taken first from the wizard's variables, then from the template engine's settings
	/// (whose keys may carry the $ signs themselves, as "$safeprojectname$" does). The expanded
	/// files are written under one temporary folder per expander, keeping the relative paths they
	/// are given, so a project file and the files next to it stay together; Dispose deletes it.
	/// </summary>
	public class TemplateExpander : IDisposable {
		private readonly string templateDir;
		private readonly string tempDir;

		public TemplateExpander(string templateDir) {
			this.templateDir = templateDir ?? "";
			this.tempDir = Path.Combine(Path.GetTempPath(), "EcoWizard" + Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// Expands the template file templateName into fileName (relative to the temporary folder)
		/// and returns the path written.
		/// </summary>
		public string ExpandToTempFile(string templateName, string fileName, Dictionary<string, string> settings, Dictionary<string, string> variables) {
			string content = File.ReadAllText(Path.Combine(templateDir, templateName));
			string target = TargetPath(fileName);
			File.WriteAllText(target, ExpandContents(content, settings, variables, fileName), Encoding.UTF8);
			return target;
		}

		/// <summary>
		/// The template templateName is a zip archive: each of its entries is expanded, and the
		/// expanded entries are packed into the archive fileName, whose path is returned.
		/// </summary>
		public string ExpandZipToTempFile(string templateName, string fileName, Dictionary<string, string> settings, Dictionary<string, string> variables) {
			string target = TargetPath(fileName);
			using (ZipArchive source = ZipFile.OpenRead(Path.Combine(templateDir, templateName)))
			using (ZipArchive result = ZipFile.Open(target, ZipArchiveMode.Create)) {
				foreach (ZipArchiveEntry entry in source.Entries) {
					string content;
					using (StreamReader reader = new StreamReader(entry.Open()))
						content = reader.ReadToEnd();
					using (StreamWriter writer = new StreamWriter(result.CreateEntry(entry.FullName).Open(), new UTF8Encoding(false)))
						writer.Write(ExpandContents(content, settings, variables, entry.FullName));
				}
			}
			return target;
		}

		/// <summary>
		/// Replaces every $name$ whose name is known; unknown ones (and a lone $) are kept as they
		/// are. itemName only names the item in the trace when a placeholder is left unexpanded.
		/// </summary>
		public string ExpandContents(string content, Dictionary<string, string> settings, Dictionary<string, string> variables, string itemName) {
			StringBuilder sb = new StringBuilder(content.Length);
			int pos = 0;
			while (pos < content.Length) {
				int start = content.IndexOf('$', pos);
				int end = start < 0 ? -1 : content.IndexOf('$', start + 1);
				if (end < 0) {
					sb.Append(content, pos, content.Length - pos);
					break;
				}
				string name = content.Substring(start + 1, end - start - 1);
				string value;
				if (Lookup(name, settings, variables, out value)) {
					sb.Append(content, pos, start - pos).Append(value);
					pos = end + 1;
				} else {
					if (name.Length > 0 && name.IndexOfAny(new[] { ' ', '\r', '\n', '\t' }) < 0)
						System.Diagnostics.Trace.WriteLine("TemplateExpander: $" + name + "$ is not set, in " + itemName);
					sb.Append(content, pos, end - pos);
					pos = end;
				}
			}
			return sb.ToString();
		}

		private static bool Lookup(string name, Dictionary<string, string> settings, Dictionary<string, string> variables, out string value) {
			value = null;
			if (name.Length == 0)
				return false;
			if (variables != null && (variables.TryGetValue(name, out value) || variables.TryGetValue("$" + name + "$", out value)))
				return true;
			return settings != null && (settings.TryGetValue(name, out value) || settings.TryGetValue("$" + name + "$", out value));
		}

		private string TargetPath(string fileName) {
			string target = Path.Combine(tempDir, fileName.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			return target;
		}

		public void Dispose() {
			if (Directory.Exists(tempDir))
				Directory.Delete(tempDir, true);
		}
	}
}
