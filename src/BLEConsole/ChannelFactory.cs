/*
 * Caches one Channel per connection byte; Get creates it on first request under a lock and
 * afterwards returns the same instance.
 */
using System.Collections.Generic;
using BLEConsole.Interfaces;

namespace BLEConsole
{
	/// <summary>
	/// Hands out one channel per connection handle.
	/// </summary>
	public class ChannelFactory
	{
		private readonly Dictionary<byte, IChannel> channels = new Dictionary<byte, IChannel>();
		private readonly IDongle dongle;

		public ChannelFactory(IDongle dongle)
		{
			this.dongle = dongle;
		}

		public IChannel Get(byte connection)
		{
			lock (channels)
			{
				IChannel channel;
				if (!channels.TryGetValue(connection, out channel))
				{
					// Each new Channel subscribes to the dongle's events, so a second one for the
					// same handle would raise every event twice.
					channels.Add(connection, channel = new Channel(dongle, connection));
				}
				return channel;
			}
		}
	}
}
