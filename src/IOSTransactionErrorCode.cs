/// <summary>
/// Transaction error codes 0 to 5: unknown, invalid client, cancelled, invalid or disallowed
/// payment, unavailable product.
/// </summary>
public enum IOSTransactionErrorCode
{
    SKErrorUnknown = 0,
    SKErrorClientInvalid = 1,
    SKErrorPaymentCancelled = 2,
    SKErrorPaymentInvalid = 3,
    SKErrorPaymentNotAllowed = 4,
    SKErrorStoreProductNotAvailable = 5
}
