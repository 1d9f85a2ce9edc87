/*
 * Named structure layout that keeps its member variables in insertion order; AddVariable appends
 * to that list.
 */
using System.Collections.Generic;

namespace Calbedor.Net.Classes.Compilers;

public class GlobalStructureDefinition
{
    public string Name { get; set; }
    public void AddVariable(GlobalVariable variable) => Variables.Add(variable);
    public List<GlobalVariable> Variables { get; set; } = new List<GlobalVariable>();
}
