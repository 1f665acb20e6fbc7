/*
 * Defines the attack events, all derived from GameEvent. There is a plain button-activation event
 * and a finished event that carries the result, boss level, rate, a BigInteger value and a skip
 * flag. The started events are split by trigger and share a production rate.
 */
using Keiwando.BigInteger;
using Draradex.Foundation.Base;

namespace Draradex
{
	public abstract class AttackEvent : GameEvent
	{
	}

	public class AttackButtonActivatedEvent : AttackEvent
	{
	}

	public class AttackFinishedEvent : AttackEvent
	{
		public readonly AttackResult result;
		public readonly int bossLevel;
		public readonly int rate;
		/// <summary>
		/// A single BigInteger slot whose meaning is named as either a reward or HP. Listeners read
		/// it together with result.
		/// </summary>
		public readonly BigInteger rewardOrHP;
		public readonly bool isSkiped;
		
		public AttackFinishedEvent(AttackResult result, int bossLevel, int rate, BigInteger rewardOrHP, bool isSkiped)
		{
			this.result = result;
			this.bossLevel = bossLevel;
			this.rate = rate;
			this.rewardOrHP = rewardOrHP;
			this.isSkiped= isSkiped;
		}
	}

	/// <summary>
	/// This class is abstract, so every started attack names its trigger through one of the two
	/// subclasses below. Each passes productionRate straight to this constructor.
	/// </summary>
	public abstract class AttackStartedEvent : AttackEvent
	{
		public readonly int productionRate;

		public AttackStartedEvent(int productionRate)
		{
			this.productionRate = productionRate;
		}
	}
	
	public class AttackStartedByRoyalCourierEvent : AttackStartedEvent
	{
		public AttackStartedByRoyalCourierEvent(int productionRate) : base(productionRate)
		{
		}
	}
	
	public class AttackStartedByAttackButtonEvent : AttackStartedEvent
	{
		public AttackStartedByAttackButtonEvent(int productionRate) : base(productionRate)
		{
		}
	}
}
