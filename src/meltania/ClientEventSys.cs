/*
 * A lazily created singleton that multicasts each ClientEventType to every delegate registered
 * through reg; send_event does nothing before any registration.
 */
namespace meltania
{
public class ClientEventSys
{
	public ClientEventSys(){}
	public void reg(ClientEventDel _del)
	{
		m_del += _del;
	}
	public void send_event(ClientEventType _type)
	{
		if(m_del!=null)
			m_del(_type);
	}
	private ClientEventDel m_del;
	private static ClientEventSys m_single=null;
	public static ClientEventSys get_single()
	{
		if(m_single==null)
			m_single = new ClientEventSys();
		return m_single;
	}
}
}
