/*
 * Connects purchase and bank-window flows to the server. The constructor routes four push codes to
 * handlers that raise events. Three of these handlers wrap the message in Data types; purchase
 * completion passes it through raw. The public methods build requests with RequestBuilder and hand
 * them to SendAndWait, and several of them carry the same internal transaction id under the iti
 * key.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

namespace Server
{
    public class BankPlugin : BasePlugin
    {
        #region Const

        /// <summary>
        /// Only BANK_ADD, BANK_UPDATE, PURCHASE_COMPLETE and PRODUCT_LIST are subscribed in the
        /// constructor; the other codes are never listened for here.
        /// </summary>
        public const string BANK_ADD = "bnk.add";
        public const string BANK_UPDATE = "bnk.upd";
        public const string PURCHASE = "act.gpp";          // Android
        public const string PURCHASE_V2 = "act.gpp2";   
        public const string PURCHASE_IOS = "act.asp";      // iOS
        public const string PURCHASE_IOS_V2 = "act.asp2";  
        public const string PURCHASE_COMPLETE = "pmn.suc";
        public const string PRODUCT_LIST = "prd.add";
        public const string DEPOSIT_TRIGGER = "bit.ddt";
        public const string BANK_WINDOW = "bit.dbw";
        public const string SEND_TRANSACTION = "bit.dst";
        public const string SEND_TRANSACTION_V2 = "bit.dst2";		// bit.dst2 with external product data 
        public const string TRANSACTION_RESULT = "bit.dtr";
        public const string TRANSACTION_RESULT_V2 = "bit.dtr2";		
        
        public const string ANDROID_TEST_PURCHASE = "adm.gtp";     // android
        public const string IOS_TEST_PURCHASE = "adm.atp";         // iOS

        #endregion Const

        #region Events

        public event ParameterHandler<Data.BankEventData> Added;
        public event ParameterHandler<Data.BankEventData> Changed;

        /// <summary>
        /// Unlike the other events, this one passes the raw SocketEventData without wrapping it.
        /// </summary>
        public event ParameterHandler<SocketEventData> PurchaseCompleted;

        public event ParameterHandler<Data.BankProductEventData> ProductList;

        #endregion Events

        public BankPlugin(ServerController server)
        {
            server.AddServerEventListener(BANK_ADD, BankAddHandler);
            server.AddServerEventListener(BANK_UPDATE, BankUpdateHandler);
            server.AddServerEventListener(PURCHASE_COMPLETE, PurchaseHandler);
            server.AddServerEventListener(PRODUCT_LIST, ProductListHandler);
        }

        #region Public methods
        #region Server commands sending
        /// <summary>
        /// Sends under PURCHASE_V2 regardless of platform. sig must be non-null because its Length
        /// is read; an empty sig leaves out the sig parameter. A proposalId of zero or below,
        /// including the default 0, leaves out pid.
        /// </summary>
        public void ConfirmPurchase(string sig, string receipt, string internalTransactId, string sessionId, int proposalId = 0)
        {
            string commandName = string.Empty;
			commandName = BankPlugin.PURCHASE_V2;
			
            BasePlugin.RequestBuilder builder = BasePlugin.RequestBuilder.Build(commandName)
                .AddParam("r", receipt)
                .AddParam("iti", internalTransactId)
                .AddParam("sid", sessionId);
            
			// Logs only the receipt length, or 0 when receipt is null, and never its contents.
			UnityEngine.Debug.LogWarning("ConfirmPurchase r length = " + (receipt != null ? receipt.Length : 0));
			
            if (sig.Length > 0)
                builder.AddParam("sig", sig);

            if (proposalId > 0)
                builder.AddParam("pid", proposalId);

            SendAndWait(builder);
        }

        public void TestPurchase(int proposalId, string internalTransactionId)
        {
        }

        public void DepositTrigger(string internalTransactionId, int triggerType, string[] triggerIds)
        {
            // The triggerIds are joined with commas, so {"a","b"} becomes "a,b", and a null array
            // sends an empty string.
            BasePlugin.RequestBuilder builder = BasePlugin.RequestBuilder.Build(DEPOSIT_TRIGGER)
                .AddParam("trt", triggerType)
                .AddParam("tti", string.Join(",", triggerIds ?? new string[0]))
                .AddParam("iti", internalTransactionId);

            SendAndWait(builder);
        }

        public void BankWindow(string internalTransactionId, string offerId, int offerPosition, string playerLocation, int actionId)
        {
            // Opening sends the offer id and position under soi and sop; BankWindowClose reuses
            // the same BANK_WINDOW code without them.
            BasePlugin.RequestBuilder builder = BasePlugin.RequestBuilder.Build(BANK_WINDOW)
                .AddParam("soi", offerId)
                .AddParam("sop", offerPosition)
                .AddParam("iti", internalTransactionId)
                .AddParam("aid", actionId)
                .AddParam("pln", playerLocation);

            SendAndWait(builder);
        }

        public void BankWindowClose(string internalTransactionId, string playerLocation, int actionId)
        {
            // Differs from the open request only in that the offer id and position parameters are
            // missing.
            BasePlugin.RequestBuilder builder = BasePlugin.RequestBuilder.Build(BANK_WINDOW)
                .AddParam("iti", internalTransactionId)
                .AddParam("aid", actionId)
                .AddParam("pln", playerLocation);

            SendAndWait(builder);
        }

        public void SendTransaction(string internalTransactionId, string offerId, int offerPosition)
        {
            // This shorter form sends no price data and uses SEND_TRANSACTION.
            BasePlugin.RequestBuilder builder = BasePlugin.RequestBuilder.Build(SEND_TRANSACTION)
                .AddParam("iti", internalTransactionId)
                .AddParam("oid", offerId)
                .AddParam("opn", offerPosition);

            SendAndWait(builder);
        }
		
        // new version of previous method	
        public void SendTransaction(string internalTransactionId, string offerId, int offerPosition, string price, string currency, string oldPrice)
        {
            // Sends price, currency and the previous price as strings under SEND_TRANSACTION_V2,
            // keeping the same iti, oid and opn keys as the shorter overload.
            BasePlugin.RequestBuilder builder = BasePlugin.RequestBuilder.Build(SEND_TRANSACTION_V2)
                .AddParam("iti", internalTransactionId)
                .AddParam("oid", offerId)
                .AddParam("opn", offerPosition)
				.AddParam("c", currency)
				.AddParam("p", price)
				.AddParam("po", oldPrice);
				

            SendAndWait(builder);
        }
		
		public void TransactionResult(string internalTransactionId, int transactionStatus)
        {
            // The offer id, currency and price are not parameters; they are read from BankOffer's
            // static last-offer values at call time, so they describe whatever offer BankOffer
            // recorded last.
            BasePlugin.RequestBuilder builder = BasePlugin.RequestBuilder.Build(TRANSACTION_RESULT_V2)
                .AddParam("iti", internalTransactionId)
                .AddParam("sts", transactionStatus)
				.AddParam("oid", BankOffer.LastOfferID)
				.AddParam("c", BankOffer.LastOfferCurrency)
				.AddParam("p", BankOffer.LastOfferPrice);

            SendAndWait(builder);
        }
        #endregion Server commands sending

        #endregion Public methods

        #region Handlers
        

        /// <summary>
        /// Both this handler and BankUpdateHandler wrap the message in BankEventData; only the
        /// event they raise differs (Added versus Changed).
        /// </summary>
        private void BankAddHandler(SocketEventData data)
        {
            if (Added != null)
                Added(new Data.BankEventData(data));
        }

        private void BankUpdateHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(new Data.BankEventData(data));
        }

        private void PurchaseHandler(SocketEventData data)
        {
            if (PurchaseCompleted != null)
                PurchaseCompleted(data);
        }

        /// <summary>
        /// The whole message is wrapped in BankProductEventData before ProductList subscribers see
        /// it.
        /// </summary>
        private void ProductListHandler(SocketEventData data)
        {
            if (ProductList != null)
                ProductList(new Data.BankProductEventData(data));
        }

        #endregion Handlers
    }
}
