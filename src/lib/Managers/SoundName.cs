/// <summary>
/// Sound keys passed to SoundManager.PlayEffect, grouped as music, effects and UI cues. No member
/// has an explicit value, so each is numbered by position from zero: bgm_main is 0 and effect_hot
/// is 24, which matches the marker beside it. Inserting a member anywhere but the end shifts every
/// later value and leaves those markers stale.
/// </summary>
public enum SoundName
{
    //Music
    bgm_main,

    //Effect
    effect_throw,
    effect_hitHand,
    effect_hitTable,
    effect_catch,
    effect_spring,
    effect_window,
    effect_electricWave,
    effect_broken,
    effect_stick,
    effect_rain,
    effect_pant,
    effect_burn,
    effect_scissor,
    effect_fan,
    effect_surprise,
    effect_drink,
    effect_bird,
    effect_glass,
    effect_vomit,
    effect_getWater,
    effect_crow,
    effect_sorry,
    effect_timeOver,
    effect_hot,//24
    effect_jump,
    effect_getCoin,
    effect_hello,
    effect_magic,
    effect_chicken,
    effect_magicCircle, //30
    effect_wind,
    effect_eletric,
    effect_pika,
    effect_wink,
    effect_wu,
    effect_switch, //36
    effect_jerry,
    effect_snap, //38
    effect_fire,
    effect_cry,
    effect_mio,
    effect_mioAngry, //42
    effect_monitorScare,
    effect_wasp,
    effect_balloon,
    effect_extinguisher, //46
    effect_baby,
    effect_monitorCry,

    //UI
    ui_success,
    ui_failed,
    ui_item,
    ui_alert,
    ui_notice,
}
