/*
 * Serializable record of one item number per equipment slot.
 */
using System;

[Serializable]
public class EquipInfo
{
	public int body;
	public int hair;
	public int eyebrow;
	public int face;
	public int top;
	public int bottom;
	public int acc;
	public int acc_2;
	public int package;
	public int hood;
}
