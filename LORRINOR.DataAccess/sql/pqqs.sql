-- The canteen database (connection string "PQQS") on MariaDB: the tables and the stored
-- procedures that LORRINOR.DataAccess calls, and two accounts to start with (password 123456).
CREATE TABLE users (usercode VARCHAR(20) PRIMARY KEY, username VARCHAR(50), comcode VARCHAR(20), comname VARCHAR(100), password VARCHAR(50), role VARCHAR(2), balance DECIMAL(10,2));
CREATE TABLE menu (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100), price DECIMAL(10,2), pdate DATE, isspecial BOOLEAN, memo1 VARCHAR(200), memo2 VARCHAR(400));
CREATE TABLE bookdetail (id INT AUTO_INCREMENT PRIMARY KEY, uid VARCHAR(20), mid INT, num INT, price DECIMAL(10,2), bdate DATE, odate DATE, flag VARCHAR(2));
CREATE TABLE links (id INT AUTO_INCREMENT PRIMARY KEY, title VARCHAR(200), text VARCHAR(2000), url VARCHAR(500) NOT NULL DEFAULT '', date DATETIME);

INSERT INTO users VALUES ('admin', '管理员', '01', '职工食堂', '123456', '0', 0), ('1001', '张三', '02', '信息中心', '123456', '1', 100);

DELIMITER //
CREATE PROCEDURE GetUserByCode(usercode VARCHAR(20))
  SELECT users.usercode, username, comcode, comname, password, role, balance FROM users WHERE users.usercode = usercode//

CREATE PROCEDURE ChangePWD(usercode VARCHAR(20), oldpwd VARCHAR(50), newpwd VARCHAR(50), OUT result INT)
BEGIN
  SELECT COUNT(*) INTO result FROM users WHERE users.usercode = usercode AND password = oldpwd;
  UPDATE users SET password = newpwd WHERE users.usercode = usercode AND password = oldpwd;
END//

CREATE PROCEDURE InsertUser(uc VARCHAR(20), un VARCHAR(50), cc VARCHAR(20), cn VARCHAR(100), mm VARCHAR(50), ye DECIMAL(10,2))
  INSERT INTO users VALUES (uc, un, cc, cn, mm, '1', ye)//

CREATE PROCEDURE InsertNews(bt VARCHAR(200), nr VARCHAR(2000))
  INSERT INTO links (title, text, date) VALUES (bt, nr, NOW())//

CREATE PROCEDURE InsertMenu(cm VARCHAR(100), jg DECIMAL(10,2), yxsj DATE, xc BOOLEAN)
  INSERT INTO menu (name, price, pdate, isspecial) VALUES (cm, jg, yxsj, xc)//

CREATE PROCEDURE GetSomeMenus(kssj DATE, jssj DATE)
  SELECT * FROM menu WHERE pdate BETWEEN kssj AND jssj ORDER BY id//

CREATE PROCEDURE GetMenuForBook()
  SELECT * FROM menu WHERE pdate = CURDATE() + INTERVAL 1 DAY ORDER BY id//

CREATE PROCEDURE InsertBookDetail(uid VARCHAR(20), mid INT, num INT, price DECIMAL(10,2), bdate DATE, odate DATE, flag VARCHAR(2))
BEGIN
  INSERT INTO bookdetail (uid, mid, num, price, bdate, odate, flag) VALUES (uid, mid, num, price, bdate, odate, flag);
  UPDATE users SET balance = balance - price * num WHERE users.usercode = uid;
END//

CREATE PROCEDURE InsertSnack(yxsj DATE, memo1 VARCHAR(200), memo2 VARCHAR(400))
  INSERT INTO menu (name, price, pdate, isspecial, memo1, memo2) VALUES ('快餐', 6.00, yxsj, FALSE, memo1, memo2)//

CREATE PROCEDURE GetBookDetailForUser(kssj DATE, jssj DATE, uid VARCHAR(20))
  SELECT b.bdate, m.name, ELT(b.flag + 1, '快餐', '小炒', '外带') AS type, b.price, b.num, b.price * b.num AS amount
  FROM bookdetail b LEFT JOIN menu m ON m.id = b.mid WHERE b.uid = uid AND b.bdate BETWEEN kssj AND jssj ORDER BY b.id//

CREATE PROCEDURE GetSumFee(kssj DATE, jssj DATE)
  SELECT b.uid, u.username, b.mid, b.flag FROM bookdetail b JOIN users u ON u.usercode = b.uid JOIN menu m ON m.id = b.mid
  WHERE b.bdate BETWEEN kssj AND jssj ORDER BY b.id//
DELIMITER ;
