/*
 * Accumulates received bytes in one growable array with separate read and write offsets, guarded
 * by a lock. Write appends bytes. Read copies every unread byte without consuming any, and
 * ReadComplete then consumes as many bytes as the caller parsed.
 */
using System;

namespace EVDALIX
{
	public class PacketBuffer
	{
		private byte[] buffer;
		private int capacity;
		private int writeOffset;
		private int readOffset;
		private readonly object sync = new object();
		
		public PacketBuffer(int capacity) {
			this.capacity = capacity;
			this.buffer = new byte[capacity];
		}
		
		int count { get { return writeOffset - readOffset;         } }
		int space { get { return capacity - count;                 } }
		
		public void ClearBuffer()
		{
			buffer.Initialize ();
			writeOffset = 0;
			readOffset = 0;
		}
		
		public void Write(byte[] src, int count)
		{
			lock(sync) {
				// Example: with capacity 4096, 4000 unread bytes and 200 incoming, the free space
				// of 96 is short, so the array grows to 8392. With 1000 unread bytes at offset
				// 3000 and 500 incoming, only the tail is short, so the unread bytes move to the
				// front first.
				if( space < count ) {
					Resize(capacity * 2 + count);
				} else if( ( capacity - writeOffset ) < count ) {
					Adjust();
				}
				System.Buffer.BlockCopy(src, 0, buffer, writeOffset, count);
				writeOffset += count;
			}
		}
		
		public bool Read(out byte[] buffer) {
			lock(sync) {
				if(count > 0)
				{
					buffer = new byte[ count ];
					System.Buffer.BlockCopy(this.buffer, readOffset, buffer, 0, count);
					return true;
				} else {
					buffer = null;
					return false;
				}
			}
		}
		
		public void ReadComplete(int count) {
			lock(sync) {
				readOffset += count;
			}
		}
		
		void Adjust()
		{
			System.Buffer.BlockCopy(buffer, readOffset, buffer, 0, count);
			writeOffset = count;
			readOffset = 0;
		}
		
		void Resize(int count)
		{
			capacity = count;
			Array.Resize(ref buffer, capacity);
		}
	}
}
