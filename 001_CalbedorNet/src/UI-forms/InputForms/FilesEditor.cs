using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Forms.InputForms;

public class DisplayFileFlag
{
  public FileSystem.FileFlags Value { get; init; }
  public string Name { get; init; }
  public string DisplayName { get; init; }

  public DisplayFileFlag(FileSystem.FileFlags value, string name)
  {
    Value = value;
    Name = name;
    DisplayName = Value.GetDescription();
  }
}
