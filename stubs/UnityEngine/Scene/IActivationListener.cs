// Part of the UnityEngine stand-in (engine not available here): lets engine components that are not
// MonoBehaviours (AudioSource, ParticleSystem) hear their GameObject turn active or inactive, the way
// Unity restarts a "play on awake" sound or effect each time its object is activated.
namespace UnityEngine
{
	internal interface IActivationListener
	{
		/// <summary>Called by GameObject when activeInHierarchy of the component's object changes.</summary>
		void OnActivationChanged(bool bActive);
	}
}
