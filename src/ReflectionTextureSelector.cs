/*
 * Runs once on Start to texture a ship model by the kind of ship and the country that owns it. It
 * finds the _Ship component above this object and picks one of fifteen type and country cases. It
 * then loads three textures from a Resources folder and stores them in the ship's NoDamageTex,
 * HalfDamageTex and FullDamageTex fields. The undamaged one also goes on this object's material.
 * Update does no work.
 */
using UnityEngine;

public class ReflectionTextureSelector : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The ship is looked for on the grandparent first and, if that has no _Ship, on the
        // great-grandparent, so this object must sit two or three levels below the ship. A missing
        // parent at any of these levels, or no _Ship on either, leaves the code without a ship and
        // Start stops with an exception.
        _Ship parent = transform.parent.parent.GetComponent<_Ship>();
        if (parent == null)
            parent = transform.parent.parent.parent.GetComponent<_Ship>();
		// Type selects the folder and file prefix, then OwningCountry selects the suffix. A type
		// or country with no case here assigns nothing, so the ship's three texture fields and
		// this material keep whatever they held before.
		switch(parent.Type){
        // Pinki files follow the pattern prefix-diffuse-country, prefix-40-country and
        // prefix-100-country, with england, spain or pirate as the country; Holk, Fregata and
        // Galeon use the same pattern.
        case ShipType.Pinki:
            switch (parent.OwningCountry) {
                case Country.England:
                    // Each assignment loads a texture and stores it in the ship's field for its
                    // damage level; the undamaged one is also put on this material.
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-diffuse-england");
                    // The -40 file goes to HalfDamageTex and the -100 file to FullDamageTex in
                    // every case of this switch.
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-40-england");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-100-england");
                    break;
                case Country.Spain:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-diffuse-spain");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-40-spain");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-100-spain");
                    break;
                case Country.Pirate:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-diffuse-pirate");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-40-pirate");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Pinki/pinki-100-pirate");
                    break;
            }
            break;
        // Holk textures load from the Holk folder with the holk- prefix.
        case ShipType.Holk:
            switch (parent.OwningCountry) {
                case Country.England:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-diffuse-england");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-40-england");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-100-england");
                    break;
                case Country.Spain:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-diffuse-spain");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-40-spain");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-100-spain");
                    break;
                case Country.Pirate:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-diffuse-pirate");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-40-pirate");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Holk/holk-100-pirate");
                    break;
            }
            break;
        // The folder is named Fregate while the file prefix is fregata, so both spellings must
        // match the asset names for a load to succeed.
        case ShipType.Fregata:
            switch (parent.OwningCountry) {
                case Country.England:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-diffuse-england");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-40-england");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-100-england");
                    break;
                case Country.Spain:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-diffuse-spain");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-40-spain");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-100-spain");
                    break;
                case Country.Pirate:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-diffuse-pirate");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-40-pirate");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Fregate/fregata-100-pirate");
                    break;
            }
            break;
        // Ship of the line files break the common pattern: the name is Liniowiec-country with no
        // diffuse part, and the damage number comes after the country, as in Liniowiec-spain-40.
        case ShipType.ShipOfTheLine:
            switch (parent.OwningCountry) {
                case Country.England:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england-40");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-england-100");
                    break;
                case Country.Spain:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain-40");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-spain-100");
                    break;
                case Country.Pirate:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate-40");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/ShipOfTheLine/Liniowiec-pirate-100");
                    break;
            }
            break;
        // Galeon uses the common pattern again, in a folder of the same name.
        case ShipType.Galeon:
            switch (parent.OwningCountry) {
                case Country.England:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-diffuse-england");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-40-england");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-100-england");
                    break;
                case Country.Spain:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-diffuse-spain");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-40-spain");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-100-spain");
                    break;
                case Country.Pirate:
                    renderer.material.mainTexture = parent.NoDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-diffuse-pirate");
                    parent.HalfDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-40-pirate");
                    parent.FullDamageTex = (Texture2D)Resources.Load("Textures/Ships/Galeon/galeon-100-pirate");
                    break;
            }
            // Leaving the outer switch ends Start; nothing else is set up for later frames.
            break;
        }
      
	}
	
	// Update is called once per frame
	void Update () {
    }
}
