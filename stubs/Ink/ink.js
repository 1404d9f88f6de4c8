// Stand-in bridge for ink's runtime: the C# Ink.Runtime.Story hands every call on to inkjs through this
// script, one JSON request a line on stdin, one JSON answer a line on stdout.
const { Story } = require('inkjs');
const readline = require('readline');

const stories = [];
readline.createInterface({ input: process.stdin }).on('line', line => {
  const request = JSON.parse(line);
  const story = stories[request.story];
  let value = null, error = null;
  try {
    switch (request.op) {
      case 'new': value = stories.push(new Story(request.arg)) - 1; break;
      case 'canContinue': value = story.canContinue; break;
      case 'continue': value = story.Continue(); break;
      case 'tags': value = story.currentTags; break;
      case 'choices': value = story.currentChoices.map(choice => choice.text); break;
      case 'choose': story.ChooseChoiceIndex(request.arg); break;
      case 'path': story.ChoosePathString(request.arg); break;
      case 'get': value = story.variablesState[request.arg]; break;
      case 'set': story.variablesState[request.arg] = request.value; break;
      default: throw new Error('unknown request ' + request.op);
    }
  } catch (e) {
    error = String(e && e.message || e);
  }
  process.stdout.write(JSON.stringify({ value: value === undefined ? null : value, error }) + '\n');
});
