using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace RalriNo.Common.ApplicationServices
{
    /// <summary>
    /// Singleton that turns NetworkAddressChanged events into separate "lost" and "restored"
    /// callbacks, fired only when availability actually flips between two checks.
    /// </summary>
    internal class NetworkDelegateManager
    {
        private NetworkDelegateManager()
        {
            // Register for network estabilished or lost events for phone application
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler( NetworkChange_NetworkAddressChanged );
        }

        /// <summary>
        /// Created eagerly, so the event subscription in the private constructor exists as soon as
        /// the type is first touched.
        /// </summary>
        private static NetworkDelegateManager _instance = new NetworkDelegateManager();

        /// <summary>
        /// Stores lost connection delegates
        /// </summary>
        private List<Action> _networkLostActions = new List<Action>();

        /// <summary>
        /// Stores restored connection delegates
        /// </summary>
        private List<Action> _networkRestoredActions = new List<Action>();

        /// <summary>
        /// Stores bool value of last network availability test
        /// </summary>
        private bool? _lastCheckResult = null;

        /// <summary>
        /// Registers delegates to be called when network would be restored or lost
        /// </summary>
        /// <param name="OnNetworkRestored"></param>
        /// <param name="OnNetworkLost"></param>
        internal static void RegisterDelegates( Action OnNetworkRestored, Action OnNetworkLost )
        {
            // Null delegates are skipped, so a caller can register for only one of the two events.
            // The lists are changed and walked under one lock, as the network events come on
            // another thread.
            lock ( _instance )
            {
                if ( OnNetworkLost != null )
                    _instance._networkLostActions.Add( OnNetworkLost );

                if ( OnNetworkRestored != null )
                    _instance._networkRestoredActions.Add( OnNetworkRestored );
            }
        }

        /// <summary>
        /// Stops the given delegates from being called anymore
        /// </summary>
        /// <param name="OnNetworkRestored"></param>
        /// <param name="OnNetworkLost"></param>
        internal static void UnregisterDelegates( Action OnNetworkRestored, Action OnNetworkLost )
        {
            // List.Remove takes out only the first match, so a delegate registered twice stays
            // active after a single unregister.
            lock ( _instance )
            {
                if ( _instance._networkLostActions != null && _instance._networkLostActions.Contains( OnNetworkLost ) )
                {
                    _instance._networkLostActions.Remove( OnNetworkLost );
                }

                if ( _instance._networkRestoredActions != null && _instance._networkRestoredActions.Contains( OnNetworkRestored ) )
                {
                    _instance._networkRestoredActions.Remove( OnNetworkRestored );
                }
            }
        }

        internal static void ForceNetworkCheck()
        {
            lock ( _instance )
            {
                var currentState = NetworkInterface.GetIsNetworkAvailable();

                // network connection restored
                if ( currentState && _instance._lastCheckResult.HasValue && !_instance._lastCheckResult.Value )
                {
                    // Other threads wait on the lock, but ForEach still throws if a callback registers
                    // or unregisters while the list is being walked.
                    _instance._networkRestoredActions.ForEach( a =>
                    {
                        if ( a != null )
                            a();
                    } );
                }

                // network connection lost
                else if ( !currentState && _instance._lastCheckResult.HasValue && _instance._lastCheckResult.Value )
                {
                    _instance._networkLostActions.ForEach( a =>
                    {
                        if ( a != null )
                            a();
                    } );
                }

                // Stored after the callbacks run, so a callback that calls ForceNetworkCheck again
                // sees the old value and can fire the same list a second time.
                _instance._lastCheckResult = currentState;
            }
        }
         
        private void NetworkChange_NetworkAddressChanged( object sender, EventArgs e )
        {
            // Raised on a system thread, so every registered callback runs off the UI thread.
            ForceNetworkCheck();
        }
    }
}
