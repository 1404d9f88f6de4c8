// The game's dialogues: one knot a language, one stitch a dialogue; GameManager.StartNewDialogue
// plays Language.name and sets the variables below, EndDialogue reads them back.
// Every line is tagged with its speaker: known (named) or unknown (shown as ???).
VAR scene = 0
VAR day = 1
VAR hour = 1
VAR talkedClarisse = false
VAR talkedLisa = false
VAR talkedRoberto = false

-> END

=== English ===
= Any
Morning, Mindy! Breakfast is on the table. #known: Any
Thanks, Mom. I can't be late today. #known: Mindy
-> END

= Bathroom
The mirror is still foggy. No time for a shower. #known: Mindy
-> END

= Clarisse
{ talkedClarisse:
    Hurry, or you'll miss your train! #known: Clarisse
    -> END
}
Good morning! Are you the girl from the third floor? #unknown: Clarisse
* [Yes, I'm Mindy.]
    Nice to meet you, Mindy. I'm Clarisse. #known: Clarisse
* [Sorry, I'm in a hurry.]
    Oh. Never mind, then. #unknown: Clarisse
- ~ talkedClarisse = true
-> END

= Lisa
{ talkedLisa:
    Did you find your keys? #known: Lisa
    -> END
}
Mindy! Have you seen my keys anywhere? #known: Lisa
No, sorry. Try the kitchen. #known: Mindy
~ talkedLisa = true
-> END

= Roberto
{ talkedRoberto:
    The station is down the street, to the left. #known: Roberto
    -> END
}
Day {day} of the new job, huh? It's already {hour} o'clock. #unknown: Roberto
I'm going, I'm going! #known: Mindy
~ talkedRoberto = true
-> END

= Victor
Tickets, please. The train leaves in a minute. #known: Victor
-> END
