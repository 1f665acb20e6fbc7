/*
 * Configuration asset listing service pairs, each naming a base type and an implementation type as
 * strings, and handing the list to Main.
 */
using System;
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
  [CreateAssetMenu(menuName = ("Draradex/Configuration/ApplicationServicesManagerConfigurer"))]
  public class ApplicationServicesManagerConfigurer : ScriptableConfiguration, Configurer<Main>
  {

    [Serializable]
    public struct ServiceInfo
    {
      public string serviceBaseType;
      public string serviceImplementationType;
    }

    public ServiceInfo[] services;


    public void Configure(Main entity)
    {
      // The type names stay plain strings here; nothing in this class checks that they name real
      // types.
      entity.SetServices(services);
    }

    public override void RegisterSelf(ConfigurationManager manager)
    {
      manager.Register<Main>(this);
    }

  }

}
