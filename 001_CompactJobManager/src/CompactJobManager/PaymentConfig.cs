/*
 * PaymentConfig holds payment settings built inside the assembly. They are an enabled flag, free
 * payment wrapped in a FreePaymentConfig, a digit limit, an amount limit and three switches for
 * packaging and the received-amount check. MaxDigits and MaxAmount are the only values with
 * setters, so they are the only ones that can change after construction.
 */
using CompactUtilities;

namespace CompactJobManager
{
	/// <summary>
	/// Summary description for PaymentConfig.
	/// </summary>
	public class PaymentConfig
	{
		private bool _enabled;
		private FreePaymentConfig _freePaymentConfig;
		private int _maxDigits;
		private double _maxAmount;
		private bool _chargePackaging;
		private bool _checkReceivedAmount;
		private bool _discountPackaging;
		
		internal PaymentConfig (bool enabled, bool freePaymentEnabled, int maxDigits, double maxAmount, bool chargePackaging, bool checkReceivedAmount, bool discountPackaging)
		{
			_enabled = enabled;
			_freePaymentConfig = new FreePaymentConfig (freePaymentEnabled);
			_maxDigits = maxDigits;
			_maxAmount = maxAmount;
			_chargePackaging = chargePackaging;
			_checkReceivedAmount = checkReceivedAmount;
			_discountPackaging = discountPackaging;
		}

		internal bool Enabled
		{
			get{return _enabled;}
		}

		internal bool FreePaymentEnabled
		{
			// Read through the wrapped FreePaymentConfig, which the constructor always creates and
			// nothing reassigns, so this getter never meets a null.
			get{return _freePaymentConfig.Enabled;}
		}

		internal int MaxDigits
		{
			get{return _maxDigits;}
			set{_maxDigits = value;}
		}

		internal double MaxAmount
		{
			get{return _maxAmount;}
			set{_maxAmount = value;}
		}

		internal bool ChargePackaging
		{
			get{return _chargePackaging;}
		}

		internal bool CheckReceivedAmount
		{
			get{return _checkReceivedAmount;}
		}

		internal bool DiscountPackaging
		{
			get{return _discountPackaging;}
		}
	}
}
