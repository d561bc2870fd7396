/*
 * Untyped two-argument callback, recorded with its arguments as an undoable edit.
 */
namespace CalbeNoConsole
{
	public delegate void InverseFunc(object arg1, object arg2);
}
