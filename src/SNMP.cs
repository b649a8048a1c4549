using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SnmpLib
{
    /// <summary>
    /// Minimal hand-built SNMP v1/v2c GET over UDP; every length is written as one byte, so the
    /// community and OID must stay short.
    /// </summary>
    internal class SNMP
    {
        public const byte VER1 = 0;
        public const byte VER2 = 1;
        public const byte VER3 = 2;

        public byte m_nVersion;

        public SNMP(byte nVer)
        {
            m_nVersion = nVer;
        }

        /// <summary>
        /// Returns the reply buffer, or the request buffer with byte 0 set to 0xFF when no reply
        /// arrives within one second.
        /// </summary>
        public byte[] get(string request, string host, string community, string mibstring)
        {
            byte[] packet = new byte[1024];
            byte[] oid = new byte[1024];
            int oidCheck = 0, length;

            int community_len = community.Length;
            string[] mibs = mibstring.Split('.');
            int mib_len = mibs.Length;

            int count = 0;

            for (int i = 0; i < mibs.Length; i++)
            {

                oidCheck = Convert.ToInt32(mibs[i]);

                // Arcs above 32768 take three base-128 bytes, arcs 128 and up take two. Example:
                // 3582 becomes 0x9B 0x7E.
                if (oidCheck > 32768)
                {
                    oid[count] = Convert.ToByte(128 + (oidCheck / 128 / 128));
                    oid[count + 1] = Convert.ToByte(128 + ((oidCheck / 128) - ((oidCheck / 128 / 128) * 128)));
                    oid[count + 2] = Convert.ToByte(oidCheck - ((oidCheck / 128) * 128));
                    count += 3;
                    // mib_len counts encoded bytes, not arcs, so each extra byte raises it by one.
                    mib_len++;
                    mib_len++;
                }
                else if (oidCheck > 127)
                {
                    oid[count] = Convert.ToByte(128 + (oidCheck / 128));
                    oid[count + 1] = Convert.ToByte(oidCheck - ((oidCheck / 128) * 128));
                    count += 2;
                    mib_len++;
                }
                else
                {
                    oid[count] = Convert.ToByte(oidCheck);
                    count++;
                }
            }

            // Example: "public" with a 12-byte encoded OID gives 29+6+12-1 = 46 bytes sent.
            length = 29 + community_len + mib_len - 1; // total packet size 29 present packet's -ASN .1 BER- encoding rule header size (what is ASN ? marking as TLV-EX(TYPE Length Value Example) packet frame size)

			int packetLength = 0;
            packet[packetLength++] = 0x30;      //  packet[0] : packet type sequence	
            packet[packetLength++] = Convert.ToByte(length - 2); //  packet[1] : packet length (not contain it self size);

            packet[packetLength++] = 0x02;      //  packet[2] : type integer
            packet[packetLength++] = 0x01;      //  packet[3] : store count integer bytes next values ( prev = 1)
            packet[packetLength++] = m_nVersion;      //  packet[4] : snmp version ( store ver1 -> 0 , ver2c -> 1)

            packet[packetLength++] = 0x04;      	//  packet[5] : type OCTET_STRING		
            packet[packetLength++] = Convert.ToByte(community_len); //  packet[6] : matched count of characters ( note -> byte match)

            byte[] community_data = Encoding.ASCII.GetBytes(community); //here community -> "public"
            for (int i = 0; i < community_data.Length; i++) //  packet[7] ~ 12 : community name ( package[7] ~ package[6 + count(matched charactors)] )
            {
                packet[packetLength++] = community_data[i];
            }

            if (request == "get")   //  packet[13] : indicates the request or response (get => 160(0xA0), set => 161(0xA1))  
            {
                packet[packetLength++] = 0xA0;  //  packet[13] : std has priority to send a certain request => get
            }
            else
            {
                packet[packetLength++] = 0xA1;  //  packet[13] : std => set
            }

            packet[packetLength++] = Convert.ToByte(20 + mib_len - 1);  //  packet[14] : indicates how many bytes are left to the source
            packet[packetLength++] = 0x02;      //  packet[15] : store type integer
            packet[packetLength++] = 0x04;      //  packet[16] : store first bytes integer
            packet[packetLength++] = 0x00;      //  packet[17] : store bytes ( 0x00 => first byte, 0x00 => second byte, 0x00 => third byte , 0x01 => fourth byte )
            packet[packetLength++] = 0x00;      //  
            packet[packetLength++] = 0x00;      //  
            packet[packetLength++] = 0x01;      //
            packet[packetLength++] = 0x02;      //  packet[22] : store type integer (bytes next values)
            packet[packetLength++] = 0x01;      //  packet[23] : store integer first values
            packet[packetLength++] = 0x00;      //  packet[24] : store integer second bytes 
            packet[packetLength++] = 0x02;      //  packet[25] : store integer third bytes
            packet[packetLength++] = 0x01;      //  packet[26] : store integer fourth bytes
            packet[packetLength++] = 0x00;      //  packet[27] : store interger fifth bytes
            packet[packetLength++] = 0x30;      //  packet[28] : store next type sequence
            packet[packetLength++] = Convert.ToByte(6 + mib_len - 1); // packet[29] : store sequence bytes length (not contain upper sequence and it self data)
            packet[packetLength++] = 0x30;      // packet[30] : store next type sequence ( second )
            packet[packetLength++] = Convert.ToByte(6 + mib_len - 1 - 2); // packet [31] : store sequence ( second ) byte length ( not contain upper sequence , second sequence, itself )
            packet[packetLength++] = 0x06;      // packet[32] : store next type OBJECT IDENTIFIER
            packet[packetLength++] = Convert.ToByte(mib_len - 1);  // packet[33] : store OBJECT IDENTIFIER's bytes
            packet[packetLength++] = 0x2B;      // packet[34] : store first byte OBJECT IDENTIFIER

            // Starts at 2 because the first two arcs "1.3" are already written as the single 0x2B
            // byte.
            for (int i = 2; i < mib_len; i++)       // packet's data contain understand-able mib values
            {
                packet[packetLength++] = oid[i];
            }

            packet[packetLength++] = 0x05;      // store type NULL
            packet[packetLength++] = 0x00;      // length 0;

            using (Socket mySocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // One-second receive timeout; with a timeout each failed query costs about a second.
                mySocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
                // host must be a literal IPv4 address; IPAddress.Parse does not resolve names.
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(host), 161);
                EndPoint ep = endPoint;
                mySocket.SendTo(packet, length, SocketFlags.None, endPoint); // send to 161 port ( snmp agent )
                try
                {
                    mySocket.ReceiveFrom(packet, ref ep);	// receive snmp agent
                }
                catch (SocketException)
                {
                    packet[0] = 0xFF;
                }
                // The buffer, which may now hold the reply, goes to the agent a second time before
                // returning.
                mySocket.SendTo(packet, length, SocketFlags.None, endPoint);	// send the packet once more

                return packet;
            }
        }

        /// <summary>
        /// Decodes the OID from a reply at fixed offsets; only two-byte arcs are rebuilt, longer
        /// arcs are read wrongly.
        /// </summary>
        public string getnextMIB(byte[] mibin)
        {
            string sResult = "1.3";
            if (mibin == null || mibin.Length <= 6)
            {
                return sResult;
            }
            int comlen = mibin[6];
            int i = 6 + comlen + 17;
            if (i >= mibin.Length)
            {
                return sResult;
            }
            int bytesleft = mibin[i] - 1;
            i += 2;
            int mibint;
            for (int count = i; count < i + bytesleft && count < mibin.Length; count++)
            {
                mibint = mibin[count];
                if (mibint > 128 && count + 1 < mibin.Length)
                {
                    mibint = (mibint - 128) * 128 + mibin[count + 1];
                    count += 1;
                }
                sResult = sResult + '.' + mibint;
            }
            return sResult;
        }
    }
}
