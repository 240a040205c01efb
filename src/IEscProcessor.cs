/*
 * Declares a single parameterless Execute method that each implementer supplies as its action.
 */
using UnityEngine;

public interface IEscProcessor
{
	void Execute();
}
