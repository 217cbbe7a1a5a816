/*
 * Generates one arithmetic question with three answer choices, returned as an ArrayList of four
 * strings: the question, the correct answer, then two wrong answers. Generate maps the difficulty
 * to the operations that may be chosen and delegates. Each operation picks random operands in
 * ranges set by the difficulty, rerolls while the question text equals the previous one, and
 * derives the wrong answers by offsetting the correct one.
 */
using UnityEngine;
using System.Collections;

public class MathScript {
	private int difficulty;

	/// <summary>
	/// Holds the last question text from this instance, so the same question never appears twice in
	/// a row.
	/// </summary>
	private string oldEquation = string.Empty;

	public MathScript() {
	}

	public ArrayList Generate(int diff,int level) {
		ArrayList list = new ArrayList();
		difficulty = diff;
		int maximal = 1;
		int outcome = 1;

		switch(difficulty) {
		case 1:
			maximal = 2;
			break;
		case 2:
			maximal = 4;
			break;
		case 3:
			maximal = 4;
			break;
		case 4:
			maximal = 5;
			break;
		}

		// Random.Range(1, maximal) excludes maximal. Difficulty 1 yields only addition, 2 and 3
		// yield outcomes 1–3, and 4 adds division; any other difficulty keeps outcome 1.
		if(maximal > 1) {
			outcome = Random.Range(1,maximal);
		}

		switch(outcome) {
		case 1:
			list = addition();
			break;
		case 2:
			list = substraction();
			break;
		case 3:
			list = multiplication();
			break;
		case 4:
			list = division();
			break;
		}

		return list;
	}

	ArrayList addition() {
		ArrayList list = new ArrayList();
		int up = 10;
		int down = 1;
		switch(difficulty) {
		case 1:
			up = 15;
			break;
		case 2:
			up = 100;
			down = 20;
			break;
		case 3:
			up = 600;
			down = 100;
			break;
		case 4:
			up = 999;
			down = 100;
			break;
		}
		// part2 is drawn below up - part1, which keeps the sum near up. For example, at difficulty
		// 2, 37 + 25 gives 62, with wrong answers 64 and 60.
		int part1 = Random.Range(down,up);
		int part2 = Random.Range(1,up - part1);
		string opt1 = part1.ToString() + " + " + part2.ToString(); 
		while(opt1 == oldEquation) {
			part1 = Random.Range(down,up);
			part2 = Random.Range(1,up - part1);
			opt1 = part1.ToString() + " + " + part2.ToString(); 
		}
		oldEquation = opt1;
		int opt2 = part1 + part2;
		int opt3 = opt2 + 2;
		int opt4 = opt2 - 2;
		// Above difficulty 2 the upper wrong answer is +10; if that passes 999, it becomes opt2 -
		// 10 instead.
		if(difficulty > 2) {
			opt3 = opt2 + 10;
		}

		if(opt3 > 999) {
			opt3 = opt2 - 10;
		}
		if(opt4 < 0) {
			opt4 = 0;
		}
		list.Add(part1.ToString() + " + " + part2.ToString());
		list.Add(opt2.ToString());
		list.Add(opt3.ToString());
		list.Add(opt4.ToString());

		return list;
	}

	ArrayList substraction() {
		ArrayList list = new ArrayList();
		int up =10;
		int down = 0;
		switch(difficulty) {
		case 2:
			up = 10;
			break;
		case 3:
			up = 100;
			break;
		case 4:
			up = 100;
			break;
		}
		int part1 = Random.Range(1,up);
		// part2 is drawn below part1, so the difference stays positive whenever part1 exceeds 1.
		int part2 = Random.Range(1,part1);
		string opt1 = part1.ToString() + " - " + part2.ToString(); 
		while(opt1 == oldEquation) {
			part1 = Random.Range(1,up);
			part2 = Random.Range(1,part1);
			opt1 = part1.ToString() + " - " + part2.ToString(); 
		}
		oldEquation = opt1;
		int opt2 = part1 - part2;
		int opt3 = opt2 +2;
		if(difficulty > 2) {
			opt3 = opt2 + 10;
		}
		// For example, 7 - 6 = 1 gives a third option of 5; differences above 1 use opt2 - 2.
		if(opt2 > 1) {
			down = opt2 - 2;
		} else {
			down = opt2 + 4;
		}
		list.Add(part1.ToString() + " - " + part2.ToString());
		list.Add(opt2.ToString());
		list.Add(opt3.ToString());
		list.Add(down.ToString());
		
		return list;
	}
	
	ArrayList multiplication() {
		ArrayList list = new ArrayList();
		int up = 10;
		int down;
		int inc = 1;
		switch(difficulty) {
		case 2:
			up = 10;
			break;
		case 3:
			up = 10;
			break;
		case 4:
			up = 100;
			inc = 10;
			break;
		}
		// Difficulty 4 draws part1 from 10–99, other difficulties from 1–9; part2 is always 1–9.
		int part1 = Random.Range(inc,up);
		int part2 = Random.Range(1,10);
		string opt1 = part1.ToString() + " x " + part2.ToString(); 
		while(opt1 == oldEquation) {
			part1 = Random.Range(inc,up);
			part2 = Random.Range(1,10);
			opt1 = part1.ToString() + " x " + part2.ToString(); 
		}
		oldEquation = opt1;
		int opt2 =  part1 * part2;
		int opt3 = opt2 + Random.Range(1,10);
		int temp = Random.Range(1,5);
		if(difficulty > 2) {
			opt3 = opt2 + 10;
		}
		// For example, 1 x 2 = 2 with temp 3: 2 - 3 is not positive, so the option becomes 5.
		if((opt2 - temp) > 0) {
			down = opt2 - temp;
		} else {
			down = opt2 + temp;
		}
		// A wrong answer placed above must not meet the other one.
		if(down == opt3) {
			opt3++;
		}
		list.Add(part1.ToString() + " x " + part2.ToString());
		list.Add(opt2.ToString());
		list.Add(opt3.ToString());
		list.Add(down.ToString());
		return list;
	}
	
	ArrayList division() {
		ArrayList list = new ArrayList();
		// Builds the question backward from a product, so it always divides evenly. For example,
		// part1 3 and part2 4 give "12 ÷ 3", with answers 4, 6 and 2.
		int part1 = Random.Range(1,10);
		int part2 = Random.Range(1,10);
		int opt2;
		opt2 = part1* part2;
		
		// oldEquation stores the ':' form while the list shows '÷'; the check compares only ':'
		// forms.
		string opt1 = opt2.ToString() + " : " + part1.ToString(); 
		while(opt1 == oldEquation) {
			part1 = Random.Range(1,10);
			part2 = Random.Range(1,10);
			opt2 = part1* part2;
			opt1 = opt2.ToString() + " : " + part1.ToString(); 
		}
		oldEquation = opt1;
		int opt3 = part2 + 2;
		int opt4 = part2 - 2;
		// An answer of 1 would give -1, so it is raised to 0.
		if(opt4 < 0) {
			opt4 = 0;
		}
		list.Add(opt2.ToString() + " ÷ " + part1.ToString());
		list.Add(part2.ToString());
		list.Add(opt3.ToString());
		list.Add(opt4.ToString());
		return list;
	}
}
