/*
 * Plain data holder for one union PvE ranking row's display strings, sprite names and leader flag,
 * with no behavior.
 */
using System;

public class UnionPveRankItemModel
{
    public bool IsCornerEnabled;
    public string Degree;
    public string Index;
    public string MetalSpriteName;
    public string CornerSpriteName;
    public string Level;
    public string Point;
    public string LogoName;
    public string Name;
    public bool isLeader;
}
