/*
 * Runs a rechargeable shield whose charge goes from 0 to 100. While the shield is not depleted,
 * each frame it shows or hides the force field based on charge, recharges at shieldRechargeRate
 * per second and updates the bar. At zero it switches off and waits resetTime seconds before it
 * starts recharging from near zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerShield : MonoBehaviour
{
    [Header("Shield")]
    public float shieldRechargeRate;
    public float shieldCharge;
    public Image shieldBar;
    public GameObject shieldForceField;
    public bool shieldOn;
    public TextMeshProUGUI text;

    [Header("Timer")]
    public bool shieldDepleted;
    public float resetTime;
    float resetTimeRef;

    private void Start()
    {
        resetTimeRef = resetTime;
    }

    private void Update()
    {
        if (!shieldDepleted)
        {
            CheckDamageOnShield();
            RechargeShield();
            UpdateShieldBar();
        }
        else
        {
            ResetShield();
        }

        // DamageShield can push the charge below zero, so it is floored here after the checks
        // above have run.
        if (shieldCharge < 0.0f)
            shieldCharge = 0;

        text.text = shieldCharge.ToString("n0") + "/" + "100";

    }

    void CheckDamageOnShield()
    {
        if (shieldCharge <= 0)
        {
           shieldOn = false;
           shieldForceField.SetActive(false);
           shieldDepleted = true;
        }
        else
        {
            shieldOn = true;
            shieldForceField.SetActive(true);
        }
    }

    public void RechargeShield()
    {
        // Every normal frame restores the reset countdown, so each depletion waits the full
        // resetTime.
        resetTime = resetTimeRef;

        if (shieldCharge < 100f)
        {
            shieldCharge += shieldRechargeRate * Time.deltaTime;
        }
        else
            shieldCharge = 100f;
    }

    void UpdateShieldBar()
    {
        shieldBar.fillAmount = shieldCharge / 100f;
    }

    void ResetShield()
    {
        if (resetTime > 0f)
        {
            resetTime -= Time.deltaTime;
        }
        else
        {
            shieldDepleted = false;
            // A tiny positive charge stops the next CheckDamageOnShield from seeing zero and
            // depleting the shield again at once.
            shieldCharge = 0.01f;
            resetTime = 0.0f;
        }
    }

    public void DamageShield(int damage)
    {
        shieldCharge -= damage;
    }
}
