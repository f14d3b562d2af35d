using UnityEngine;

using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Net;


//
// ########################   UDP Receiver   #####################
//

public class UdpReceiver {
	
	UdpClient client;     
	IPEndPoint remoteIpEndPoint; 	
	Thread listenThread; 		// thread for incoming message queue
	bool on = true;
	
	
	public UdpReceiver(int endPointPort){		// port = int - endpoint port,
		
		client = new UdpClient(endPointPort);	// set the client endpoint
		remoteIpEndPoint = new IPEndPoint(IPAddress.Any, endPointPort);
		
		listenThread = new Thread(new ThreadStart(Listen));
		listenThread.Name = "UDP listen thread";
		listenThread.Start();
		
	}
	
	
	// event raiser
	public event UdpInHandler UdpInEvent;
	
	
	//##############################  FUNCTIONS  ##############################
	
	// Listening loop for receiving messages
	
	void Listen() {
		while (on) {
			try {
				// Blocks until a datagram arrives, so clearing the flag alone does not end the
				// loop; Stop also aborts the thread and closes the socket.
				byte[] receiveBytes = client.Receive(ref remoteIpEndPoint);
				
				if (receiveBytes.Length > 0){
				
					// convert bytes to string
					string returnData = ExtractString(receiveBytes, 0, receiveBytes.Length);
					
					// raise event
					UdpInEvent(returnData);
					
				}
			} catch (System.Exception err){
				Debug.Log(err.ToString());
			}
			
			Thread.Sleep(10);
		}		
	}
	
	// Mono compatible - converts received bytes to a string
	private string ExtractString(byte[] packet, int start, int length){
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        for (int i = 0; i < packet.Length; i++) {
            // Each byte becomes one char, which reads ASCII and Latin-1 text as sent. The start
            // and length arguments are not used.
            s.Append((char) packet[i]);
        }
        return s.ToString();
	}
	
	// Stoping the thread
	public void Stop() {
		on = false;
		if(client != null) client.Close();
		if(listenThread != null) listenThread.Join();
	}
	
}
