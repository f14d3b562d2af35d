/*
 * Sends ASCII-encoded strings over UDP to a port on localhost. The constructor connects the socket
 * and at once sends a startup message, so later Send calls need no destination.
 */
using UnityEngine;
using System.Net.Sockets; 
using System.Text;

public class UdpSender  {

	UdpClient maxClient = new UdpClient(); 
	private ASCIIEncoding byteEncoder = new ASCIIEncoding();

	public UdpSender(int port){

		maxClient.Connect("localhost", port);
		Send("Unity started!");	

	}

	

	public void Send(string message) {
		
		byte[] sendBytes = byteEncoder.GetBytes(message + "  ");
		
		try {
			maxClient.Send(sendBytes, sendBytes.Length); 
			Debug.Log(sendBytes.Length);
		} catch (SocketException err){
			Debug.Log("UDP end point error: "+err); 
		}
		
	}
	
	// Closes the socket once the sender is no longer needed.
	public void Close() {
		maxClient.Close();
	}

}
