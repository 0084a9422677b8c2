using Xunit;
namespace Tests { public class Placeholder { [Fact] public void Runs() { Assert.True(true); } } }
