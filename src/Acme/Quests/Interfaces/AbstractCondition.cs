/*
 * Base ScriptableObject for quest conditions; subclasses supply setup, teardown and the actual and
 * complete checks.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Acme.Quests.Interfaces
{
	public abstract class AbstractCondition : ScriptableObject, ICondition
	{
		public abstract void Initialize();
		public abstract void Destroy();

		public abstract bool IsActual();
		public abstract bool IsComplete();
	}
}
