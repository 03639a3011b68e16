using Xunit;

// The engine stand-in, PlayerPrefs and the game's singletons are process-wide: tests run one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}
