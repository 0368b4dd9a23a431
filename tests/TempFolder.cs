/*
 * The previous folder is read by a field initializer, which runs before the constructor body
 * switches folders, so Dispose has the right folder to return to. Dispose restores it before
 * calling Directory.Delete, so the folder being removed is no longer the current one.
 */
using System;
using System.IO;
using Xunit;

// テストはカレントフォルダを切り替えるので、並列には走らせない。
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WitchTravel2.Tests
{
	/// <summary>
	/// 一時フォルダを作ってカレントフォルダにし、Dispose で元に戻して消す。
	/// </summary>
	internal sealed class TempFolder : IDisposable
	{
		private readonly string previous = Environment.CurrentDirectory;
		internal readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());

		internal TempFolder()
		{
			Directory.CreateDirectory(Path);
			Environment.CurrentDirectory = Path;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = previous;
			Directory.Delete(Path, true);
		}
	}
}
