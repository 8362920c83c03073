/*
 * A quest condition, set up by Initialize and released by Destroy.
 */
namespace Acme.Quests.Interfaces
{
	public interface ICondition
	{
		void Initialize();
		void Destroy();

		bool IsActual();
		bool IsComplete();
	}
}
