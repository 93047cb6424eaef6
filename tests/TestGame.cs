// Shared start for the tests: a fresh save folder and the host's boot, one test at a time (the engine
// stand-in is static).
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestGame : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "tdgame-tests", Guid.NewGuid().ToString("N"));

	protected void Boot() { GameHost.Boot(dataPath); }

	public virtual void Dispose()
	{
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
