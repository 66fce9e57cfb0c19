using Jalbelio.Currencies.Converters;
using Jalbelio.Events;
using Jalbelio.Currencies.Rewards;
using DRADAFEN;

namespace Jalbelio.Currencies
{
	/// <summary>
	/// Currency events. Most are generic on the currency type, so listeners subscribe per currency.
	/// </summary>
	public class CurrenciesChannel : GameEvent
	{
		public delegate void UserAvailableCurrency( int quantity );
		public delegate void UserHasCurrency( bool hasCurrency );

		// EVENTS
		/**
		 * @brief This class is used to dispatch an IAP event to update the player's balance
		 */
		public class UpdateCurrencyQuantity<T> : CurrenciesChannel where T : Currency
		{
			/// <summary>
			/// quantity is a delta, not a new balance. The callback is optional and receives an int
			/// quantity.
			/// </summary>
			public UpdateCurrencyQuantity( int currencyToAdd, CurrencyUpdateSource source, UserAvailableCurrency callback = null )
			{
				this.quantity = currencyToAdd;
				this.callback = callback;
				this.source = source;
			}

			public UserAvailableCurrency callback;

			/// <summary>
			/// The amount by which the balance should be updated.
			/// </summary>
			public int quantity { get; private set; }

			/// <summary>
			/// The event that caused the currency update.
			/// </summary>
			public CurrencyUpdateSource source { get; private set; }
		}

		/// <summary>
		/// Reports the balance before and after a change, with its source.
		/// </summary>
		public class CurrencyQuantityHasBeenUpdated<T> : CurrenciesChannel where T : Currency
		{
			/// <summary>
			/// The balance before the update.
			/// </summary>
			public int oldValue;

			/// <summary>
			/// The balance after the update.
			/// </summary>
			public int newValue;

			/// <summary>
			/// The source of the update action.
			/// </summary>
			public CurrencyUpdateSource source;

			public CurrencyQuantityHasBeenUpdated( int oldValue, int newValue, CurrencyUpdateSource source )
			{
				this.oldValue = oldValue;
				this.newValue = newValue;
				this.source = source;
			}

			/// <summary>
			/// Example: 10 -&gt; 25 gives 15, and 25 -&gt; 10 gives -15.
			/// </summary>
			public int GetDifference()
			{
				return newValue - oldValue;
			}
		}

		// This event should only be dispatched one at a time, to indicate the balance that should be shown to the player,
		// which can be different from the actual balance.
		public class CurrencyQuantityVisualUpdate<T> :  CurrencyQuantityHasBeenUpdated<T> where T : Currency
		{
			/// <summary>
			/// Same fields as the base event; only the type differs.
			/// </summary>
			public CurrencyQuantityVisualUpdate( int oldValue, int newValue, CurrencyUpdateSource source ) : base(oldValue, newValue, source) {}
		}

		/**
		 * @brief This class is used to dispatch currency check events
		 */
		public class CheckAvailableCurrency<T> : CurrenciesChannel where T : Currency
		{
			/// <summary>
			/// Receives a yes/no answer for amountToCheck.
			/// </summary>
			public UserHasCurrency callback;

			/// <summary>
			/// The amount to check. Defaults to 1.
			/// </summary>
			public int amountToCheck { get; private set; }

			/**
			 * @brief the constructor for this class
			 * @param callback the callback to call after finishing the check
			 */
			public CheckAvailableCurrency( UserHasCurrency callback )
			{
				this.callback = callback;
				this.amountToCheck = 1;
			}

			/// <summary>
			/// The constructor for this class.
			/// </summary>
			/// <param name="amountToCheck">The amount you want to check if the user has.</param>
			/// <param name="callback">Callback.</param>
			public CheckAvailableCurrency( int amountToCheck, UserHasCurrency callback )
			{
				this.callback = callback;
				this.amountToCheck = amountToCheck;
			}
		}

		/**
		 * @brief This class is used to dispatch player's balance check events
		 */
		public class GetAvailableCurrency<T> : CurrenciesChannel where T : Currency
		{
			/// <summary>
			/// Receives the balance as an int.
			/// </summary>
			public UserAvailableCurrency callback;

			/**
			 * @brief the constructor for this class
			 * @param callback the callback to call after finishing the request
			 */
			public GetAvailableCurrency( UserAvailableCurrency callback )
			{
				this.callback = callback;
			}
		}

		/// <summary>
		/// Non-generic lookup for callers that hold only a CurrencyName.
		/// </summary>
		public class GetAvailableCurrencyByName : CurrenciesChannel
		{
			public CurrencyName currency;

			public UserAvailableCurrency callback;

			/// <summary>
			/// Constructor for a CurrenciesChannel call to get currency by name.
			/// </summary>
			/// <param name="currency">The CurrencyName of the currency to check.</param>
			/// <param name="callback">Callback.</param>
			public GetAvailableCurrencyByName( CurrencyName currency, UserAvailableCurrency callback )
			{
				this.currency = currency;
				this.callback = callback;
			}
		}

		/// <summary>
		/// Carries an absolute quantity, with no source and no callback, unlike
		/// UpdateCurrencyQuantity.
		/// </summary>
		public class SetAvailableCurrencyByName : CurrenciesChannel
		{

			/// <summary>
			/// Name of the currency of which the amount is to be modified.
			/// </summary>
			public CurrencyName currency;
			/// <summary>
			/// Quantity of the given currency to be set.
			/// </summary>
			public int quantity;

			/// <summary>
			/// Constructs a new SetAvailableCurrencyByName event with the required data.
			/// </summary>
			/// <param name="currency">CurrencyName of the currency to be set.</param>
			/// <param name="quantity">Quantity of the currency to be set.</param>
			public SetAvailableCurrencyByName( CurrencyName currency, int quantity )
			{
				this.currency = currency;
				this.quantity = quantity;
			}
		}

		/**
		 * @brief Called when the player has claimed reward(s).
		 */
		public class RewardWasClaimed<T> : CurrenciesChannel where T : IFreeCurrencyReward
		{

			public RewardWasClaimed( T reward, CurrencyPackage package )
			{
				this.daily = reward;
				this.package = package;
			}

			public T daily { get; private set; }

			public CurrencyPackage package { get; private set; }
		}

		/// <summary>
		/// Both From and To must be currencies. fromQuantity is the amount given and toQuantity the
		/// amount received.
		/// </summary>
		public class CurrencyWasConverted<From, To> : CurrenciesChannel where From : Currency where To : Currency
		{

			public int fromQuantity;
			public int toQuantity;

			public CurrencyConverterLoggingDictionary logDict;

			/// <summary>
			/// logDict is optional and stays null when omitted.
			/// </summary>
			public CurrencyWasConverted( int fromQuantity, int toQuantity, CurrencyConverterLoggingDictionary logDict = null )
			{
				this.fromQuantity = fromQuantity;
				this.toQuantity = toQuantity;

				this.logDict = logDict;
			}
		}
	}
}
