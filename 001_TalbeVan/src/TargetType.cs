/// <summary>
/// Four target kinds, including Default and None.
/// </summary>
public enum TargetType { DestroyableObject, UseObject, Default, None }
