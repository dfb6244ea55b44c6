/*
 * Holds one row of the provision database plus its runtime health. SetUp initialises that health
 * from the Health column, and Degrade then counts it down by one per call. SetUp also links the
 * building, maps the price type to regular or gold, and resolves a single interest.
 */
using dranevel.Utilities;
using UnityEngine;

public class Provision{

    private Item _building;

    private int _degredation;
    private int _health;
    private Interests _interest;
    private PigeonValueType _valueType;

    [CSVColumn("Name")]
    public string Name;
    [CSVColumn("Asset Name")]
    public string AssetName;
    [CSVColumn("Building ID")]
    public string BuildingID;
    [CSVColumn("Refit Price")]
    public int RefitPrice;
    [CSVColumn("Price Type")]
    public string PriceType;
    [CSVColumn("Provision Health")]
    public int Health;
    [CSVColumn("Interest")]
    public string ProvisionInterest;
    [CSVColumn("Token")]
    public int Tokens;


    // Use this for initialization
    public void SetUp (Item building) {
        _health = Health;
        _degredation = 1;
        _building = building;
        if (PriceType == "Regular")
        {
            _valueType = PigeonValueType.REGULAR;
        }
        else
        {
            _valueType = PigeonValueType.GOLD;
        }
        DetermineInterests();

    }

    //External Functions
    public Interests GetInterest()
    {
        return _interest;
    }

    public bool Degrade()
    {

        // A negative health never counts down, which is how the "Empty" placeholder provision
        // stays inert.
        if (_health < 0)
        {
            //means to use the full health
            return false;
        }
        else
        {
            _health -= _degredation;
            // Example with Health 3: successive calls leave 2, 1, then 0, and only the third
            // returns true. A health of 0 drops to -1 and is never counted again.
            if (_health == 0)
            {
                return true;
            }
            else
                return false;
        }


    }
    public PigeonValueType GetValueType()
    {
        return _valueType;
    }

    public int GetHealth()
    {
        return _health;
    }
    public void SetHealth(int health)
    {
        _health = health;
    }
    public void ResetHealth()
    {
        _health = Health;
    }
    //private Functions
    private void DetermineInterests()
    {
        if (ProvisionInterest != string.Empty)
        {
            // An unmatched name gives (Interests)(-1); an empty cell leaves the enum default.
            _interest = (Interests)System.Array.IndexOf(Person.INTEREST_STRINGS, ProvisionInterest);
        }

    }
}
