// The intro: the start plays it first. Each line is "command text" segments split by ';'.
EXTERNAL startHug(level)
#speaker:Smiler #color:white #position:down
normal Welcome to the office! Press Space to go on.
slow Move your right hand with the arrow keys;normal , and your left one with W, A, S and D.
#speaker:none
fast E and Q close and open the hands. Bring the right hand onto its goal and close it.
~ startHug(2)
