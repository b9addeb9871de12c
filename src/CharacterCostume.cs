/*
 * Applies one main material to every MeshRenderer under a costume, tints its scarf particles, and
 * answers whether a colour scheme is unlocked. Start caches the renderers, and
 * ApplyMaterialToBodyRenderers later swaps materials on that cache, skipping the Exception
 * renderer. Scheme unlocks are looked up in UserCollection under ItemRealId plus a fixed suffix
 * plus the scheme index.
 */
using UnityEngine;
using System.Collections.Generic;


	public class CharacterCostume : Unlockable
	{
		private const string ColorSchemeIdSuffix = "_colorScheme_";
			
		public bool CostumeIsNew = false;
		public bool BlockIAP = false;
		
		public string GetURL;
		public Material m_MainMaterial;
		public Color m_ScarfColor;	
		public GameObject m_Head;
		public GameObject m_Arm_L;
		public GameObject m_Arm_R;
		public GameObject m_Body;
		public ParticleSystem m_scarfParticles;
		public Renderer Exception;
		
		protected List<Renderer> m_RenderersUsingMaterial = new List<Renderer>();
		
		[HideInInspector]
		public List<Material> m_AvailableColorSchemes = new List<Material>();

		protected void Start()
		{
			GetRenderersAndApplyMainMaterial();
		}
		
		
		public void GetRenderersAndApplyMainMaterial()
		{	
			// Cleared first so that calling this again does not add the same renderers twice.
			m_RenderersUsingMaterial.Clear();
			var myRenderers = GetComponentsInChildren<MeshRenderer>();
			
			foreach(MeshRenderer renderer in myRenderers)
			{
				m_RenderersUsingMaterial.Add(renderer);
				renderer.material = m_MainMaterial;
			}
			SetScarfColor(m_ScarfColor);
			
		}
		
		
		
		public bool IsColorSchemeUnlocked(int i)
		{
			if(i > m_AvailableColorSchemes.Count)
			{	
				Debug.LogError(name + " Unknown colorscheme index : " + i); 
				return false;
			}
			
			if(UserCollection.Instance.IsItemUnlocked(ItemRealId))
			{
				// Scheme 0 counts as unlocked whenever the costume itself is. Higher indices need
				// their own unlock; for example, index 2 is checked under GetColorSchemePrefix() +
				// 2.
				if(i == 0)return true;
				
				return UserCollection.Instance.IsItemUnlocked(GetColorSchemePrefix() + i);
			}
			return false;
		}
		
		public void ApplyMaterialToBodyRenderers(Material m)
		{
			foreach(Renderer bodypart in m_RenderersUsingMaterial)
			{
				if(Exception != null && Exception == bodypart)
				{
					continue;
				}
				bodypart.material = m;
			}
		}
		
		public void SetScarfColor(Color scarfColor)
		{
			m_ScarfColor = scarfColor;
			
			if(m_scarfParticles != null)
			{
				m_scarfParticles.startColor = scarfColor;
			}
		}
		
		public string GetColorSchemePrefix()
		{
			return ItemRealId + ColorSchemeIdSuffix; 
		}
	}
