/*
 * Checks that IpcCommand.CreateCommand rebuilds a NackCommand from the UTF-8 JSON that
 * JsonSerializer makes of it, and that it rejects broken JSON.
 */
using System.Text;
using System.Text.Json;
using IpcCommLib;

namespace Tests.IpcCommLib
{
  public class IpcCommandTests
  {
    [Fact]
    public void NackCommandComesBackFromItsBytes()
    {
      var data = JsonSerializer.SerializeToUtf8Bytes(new NackCommand("busy"));

      var cmd = IpcCommand.CreateCommand(data);

      Assert.Equal(3, cmd.ID);
      Assert.Equal("id=3", cmd.Dump());
      Assert.Equal("busy", cmd.Argument.ToString());
    }

    [Fact]
    public void MalformedBytesThrow()
    {
      // The JSON stops right after a property name; ThrowsAny also accepts types derived from
      // JsonException.
      Assert.ThrowsAny<JsonException>(() => IpcCommand.CreateCommand(Encoding.UTF8.GetBytes("{\"ID\":")));
    }
  }
}
