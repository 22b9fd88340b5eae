using System;
using Pelsara.MTF.Tools.Observables;
using UnityEngine;

namespace Pelsara.MTF.Currencies
{
	/// <summary>
	/// The amount held of one currency. It never goes below zero: a change that would take it there is refused and
	/// returns false. Handlers get the signed change, negative when spent.
	/// </summary>
	[Serializable]
	public class CurrencyAmount : IObservableInt
	{
		[SerializeField]
		private CurrencyID currencyID;
		[SerializeField]
		private int value;

		[field: NonSerialized]
		public event IntChangeDelegate OnValueChangeEvent;
		[field: NonSerialized]
		public event IntChangeDelegate OnValueAddEvent;
		[field: NonSerialized]
		public event IntChangeDelegate OnValueSubtractEvent;

		public CurrencyAmount(CurrencyID currencyID)
		{
			this.currencyID = currencyID;
		}

		public CurrencyID CurrencyID { get { return currencyID; } }
		public int Value { get { return value; } }

		public bool Set(int newValue)
		{
			if (newValue < 0)
				return false;

			int previousValue = value;
			value = newValue;
			int change = newValue - previousValue;
			if (change > 0 && OnValueAddEvent != null)
				OnValueAddEvent(previousValue, newValue, change);
			else if (change < 0 && OnValueSubtractEvent != null)
				OnValueSubtractEvent(previousValue, newValue, change);
			if (OnValueChangeEvent != null)
				OnValueChangeEvent(previousValue, newValue, change);
			return true;
		}

		public bool Add(int amount)
		{
			return Set(value + amount);
		}

		public bool Subtract(int amount)
		{
			return Set(value - amount);
		}

		public IObservableReadOnlyInt AsReadOnly()
		{
			return this;
		}
	}
}
