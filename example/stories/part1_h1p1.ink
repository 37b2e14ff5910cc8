// Played once the right hand has held its goal.
#speaker:Boss #color:yellow
bNeutral A pat on the shoulder? Well, it is a start.
