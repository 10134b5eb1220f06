/*
 * Base for named cheat commands. It holds the command name and description and matches typed input
 * against the name. Its helpers turn space-separated arguments into typed values for the generic
 * subclasses.
 */
using System;
using System.Collections.Generic;

public abstract class CheatsCommandBase
{
  public string Command
  {
    get;
    protected set;
  }
  public string Description
  {
    get;
    protected set;
  }

  public CheatsCommandBase(string command, string description = "")
  {
    Command = command;
    Description = description;
  }

  public abstract void Exec(string input = null);

  public virtual List<string> GetParameters()
  {
    return new List<string>();
  }

  /// <summary>
  /// Matching is a substring test on the lowercased first word. With Command "addgold", the input
  /// "ADD 100" matches because "add" is contained in it. An empty input yields an empty first word,
  /// which every command contains.
  /// </summary>
  public bool IsMatch(string input)
  {
    string[] splitted = input.Split(' ');
    if (splitted.Length > 0)
    {
      return Command.Contains(splitted[0].ToLowerInvariant());
    }
    return false;
  }

  public override string ToString()
  {
    return Command + "(" + string.Join(",", GetParameters().ToArray()) + ")";
  }

  /// <summary>
  /// Only "1" becomes true. Unparsable int or float text becomes 0, and unsupported types yield
  /// default(T).
  /// </summary>
  protected static T ParseParam<T>(string param)
  {
    Type type = typeof(T);
    if (type.Equals(typeof(bool)))
    {
      return (T)Convert.ChangeType(param == "1", typeof(T));
    }
    if (type.Equals(typeof(string)))
    {
      return (T)Convert.ChangeType(param, typeof(T));
    }
    if (type.Equals(typeof(int)))
    {
      int i = 0;
      return (T)Convert.ChangeType(int.TryParse(param, out i) ? i : 0, typeof(T));
    }
    if (type.Equals(typeof(float)))
    {
      float i = 0;
      return (T)Convert.ChangeType(float.TryParse(param, out i) ? i : 0, typeof(T));
    }
    return default(T);
  }

  protected static T GetParam<T>(string[] parameters, int index)
  {
    if (parameters.Length <= index)
    {
      return default(T);
    }
    return ParseParam<T>(parameters[index]);
  }
}
