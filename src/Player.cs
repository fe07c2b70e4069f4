/*
 * Holds one player's name, time and faults, and ToString joins them with colons, for example
 * "Ann:12.5:2".
 */
using UnityEngine;

public class Player
{
	private string name;
	private float time;
	private string faults;
	
	public string Name
	{
		get
		{ return name; }
		set
		{ name = value; }
	}
	public float Time
	{
		get
		{ return time; }
		set
		{ time = value; }
	}
	public string Faults
	{
		get
		{ return faults; }
		set
		{ faults = value; }
	}
	public override string ToString ()
	{
		string s = Name+":"+Time+":"+Faults;
		return s;
	}
}
