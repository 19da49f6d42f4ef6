/// <summary>
/// Carries a single public string identifier for a transaction record.
/// </summary>
public class BankTransaction
{
	public string id;
}
