/*
 * Pairs a FileFlags value with a caller-given name and with a display text taken from the value's
 * description.
 */
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Forms.InputForms;

public class DisplayFileFlag
{
  public Classes.FileSystem.FileFlags Value { get; init; }
  public string Name { get; init; }
  public string DisplayName { get; init; }

  public DisplayFileFlag(Classes.FileSystem.FileFlags value, string name)
  {
    Value = value;
    Name = name;
    // Set once here, so the display text stays fixed even if the description source changes later.
    DisplayName = Value.GetDescription();
  }
}
