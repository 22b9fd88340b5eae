/*
 * Analytics step identifiers written in snake_case. ToString yields that exact spelling, and
 * inserting a member mid-list shifts the integers of all later ones.
 */
namespace Pelsara.MTF.Analytics {

  public enum AnalyticsFTUEStepLevel {   
    terms_of_service,
    age_menu,
    welcome_to_tamatown,
    petting,
    buy_food,
    eating,
    clean_up_poo,
    pooping, 
    bathing,
    sleeping_intro,
    sleeping,
    level_up,
    go_outside, 
    buy_town_item,
    take_photo,
    photo_collection,
    go_back_to_home,
    egg_opening,
    ftue_end,
    career,
    arcade,
    planet_hop, 
    band_practice,
    match_three,
    hide_and_seek,
    christmas2018_tree
}

}
