/*
 * Outfit for one character; slot fields are found by name through reflection, so their names
 * matter.
 */
using System;

[Serializable]
public class SetItem : Item
{
	public int chrNum;
	public int body;
	public int hair;
	public int face;
	public int eyebrow;
	public int top;
	public int bottom;
	public int acc;
	public int acc_2;
	public int hood;
	public int package;
	public string icon;
}
